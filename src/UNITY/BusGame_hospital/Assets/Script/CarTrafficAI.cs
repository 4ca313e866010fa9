/*
 * Drives a car around a looping waypoint list, steering around obstacles found by raycasts.
 * Normally it turns toward the current waypoint and casts forward rays; a forward hit stores the
 * obstacle, sets stena and turns the car sideways. Side rays then run until all miss, when the car
 * takes the obstacle's heading and, one second later, returns to waypoint steering.
 */
using UnityEngine;

public class CarTrafficAI : MonoBehaviour {
	
	public GameObject[] waypoints;
	public int thiswp;
	public Vector3 target;
	public bool waitWall;

	Transform iam;
	RaycastHit	Hit;
	
	bool		stena;
	bool		stenaTime;
	
	//переменные для объезжания трафика
	Vector3     PovorotDlaObxoda;
	Transform	TargetPregrada;
	Vector3		NapravlenieLy4a;

	public Transform[]	ForvardRay; //впереди
	public Transform[]	LeftRay; //Левый
	public Transform[]	RightRay; //Правый
	
	Transform[] pointRay;
	
	float		timeFlag;
	int			distansRay = 3;

	public float speedCube = 3f;

	void Start () {
		iam = transform;

		thiswp = 0;
		target = waypoints[thiswp].transform.position;
	}

	void Update () {
		CheckWP ();

		
		if (Vector3.Distance (target, transform.position) > 3f) {
			transform.position += transform.forward * speedCube * Time.deltaTime;
		}
		
		
		if (!stena) {
			Debug.DrawLine (target, transform.position, Color.red);
			transform.rotation = Quaternion.Slerp (transform.localRotation, Quaternion.LookRotation (target - transform.position), Time.deltaTime * 2f);
			NapravlenieLy4a = transform.forward;
			
			pointRay = ForvardRay;
			distansRay = 12;
		} else {
			
			NapravlenieLy4a = OptionRay (TargetPregrada, transform);
			// Casts from the side facing the obstacle: left points if it lies at smaller world x,
			// else right points.
			pointRay = NapravlenieLy4a == -transform.right ? LeftRay : RightRay;
			distansRay = 12;
		}
		
		// count tallies side-ray misses; reaching pointRay.Length means every side ray is clear of
		// the obstacle.
		byte count = 0;
		for (int i = 0; i < pointRay.Length; i++) {
			Debug.DrawRay (pointRay [i].position, NapravlenieLy4a, Color.green);
			if (Physics.Raycast (pointRay [i].position, NapravlenieLy4a, out Hit, distansRay)) {
				// Only a forward hit records a new obstacle and turns the car; side hits just keep
				// avoidance on.
				if (NapravlenieLy4a == transform.forward) {
					stena = true;
					TargetPregrada = Hit.transform;
					transform.localRotation = Quaternion.Euler (OptionDirection (TargetPregrada, transform));
				} else {
					stena = true;
				}
				
				break;
			} else {
				if (NapravlenieLy4a != transform.forward && !stenaTime) {
					count++;
					if (count >= pointRay.Length) {
						timeFlag = Time.time;
						stenaTime = true;
						
						Vector3 NapravlenieDlyaZafiksirovaniya = TargetPregrada.rotation.eulerAngles;
						transform.localRotation = Quaternion.Euler (NapravlenieDlyaZafiksirovaniya);
					}
				}
			}
		}
		
		// One second after the side rays clear, both flags reset and waypoint steering resumes.
		if (timeFlag + 1f < Time.time && stenaTime) {
			stenaTime = false;
			stena = false;
		}
	}
	
	Vector3 OptionDirection (Transform block, Transform myTransform) {
		// получаем направление вокруг которого можно будет объехать препятствие
		Vector3 direction; 
		Quaternion rotationFloat = block.transform.rotation; // получаем угол
		direction = rotationFloat.eulerAngles; // получаем направление препятсвия

		// Turns 90 degrees off the obstacle's yaw: +90 if it lies at smaller world x than the car,
		// so yaw 0 becomes 90, else -90.
		direction.y = block.transform.position.x < myTransform.position.x ? direction.y += 90 : direction.y -= 90;  
		
		return direction;
	}
	
	//Определяем в какую сторону объезжать препятсвие
	Vector3 OptionRay (Transform block, Transform myTransform) { 
		Vector3 pointrayforvard = TargetPregrada.position.x < myTransform.position.x ? -myTransform.right : myTransform.right;
		return pointrayforvard;
	}

	public bool CheckOnPosition (Vector3 st, Vector3 end, float offset) {
		// Compares only x and z, so height is ignored, and the area is a square of half-width
		// offset rather than a circle.
		if (st.x <= end.x + offset && st.x >= end.x - offset && st.z <= end.z + offset && st.z >= end.z -offset) {
			return true;
		} else {
			return false;
		}
	}

	public void CheckWP () {
		if (CheckOnPosition (iam.position, target, 3f)) {
			thiswp ++;
			
			if (thiswp >= waypoints.Length) {
				thiswp = 0;
			}
			target = waypoints[thiswp].transform.position;
		}
	}
}
