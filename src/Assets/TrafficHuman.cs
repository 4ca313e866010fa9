/*
 * Walks a pedestrian around a looping list of waypoints in the same way as the traffic cars, with
 * two differences. It uses a single forward ray, and it keeps every target at its own height. Its
 * animation plays while walking and stops while a vehicle is in front. Other pedestrians and
 * traffic lights never block it.
 */
using UnityEngine;

public class TrafficHuman : MonoBehaviour
{
	
	public GameObject[] waypoints;
	public int StartWP;
	public GameObject rays;
	private int thiswp;
	private Vector3 target;
	public float speed;
	private bool stena=false;
	private Transform iam;
	public Animation anim;
	
	void Start ()
	{
		
		
		
		iam = transform;
		thiswp = StartWP;
		// The target's y is taken from the pedestrian's own position, so turning and moving stay
		// horizontal.
		target = new Vector3 (
			waypoints [thiswp].transform.position.x,
			iam.position.y,
			waypoints [thiswp].transform.position.z
		);
		
		anim = transform.gameObject.GetComponent<Animation> ();
	}

	void Update ()
	{
		CheckWP ();
		CheckCollision ();
		if (!stena) {
			// Play is called every frame while walking, which resumes the clip after a stop.
			anim.Play ();
			Vector3 relativePos = target - transform.position;
			
			float maxRadiansDelta = speed * Time.deltaTime;
			
			Vector3 newDirection = Vector3.RotateTowards (transform.forward, relativePos, maxRadiansDelta, 0f);
			
			Debug.DrawRay (transform.position, newDirection, Color.red);
			
			transform.rotation = Quaternion.LookRotation (newDirection);
			transform.position = Vector3.MoveTowards (transform.position, target, Time.deltaTime * speed);
		} else {
			anim.Stop ();
		}
	}
	
	
	public void CheckCollision ()
	{
		bool _stena = false;
		RaycastHit hit;
		Vector3 fwd = rays.transform.TransformDirection (Vector3.forward);
		
		Debug.DrawRay (rays.transform.position, fwd, Color.red);
		// Raycast reports only the nearest hit within 3 units, so a non-blocking object in front
		// hides any vehicle behind it.
		if (Physics.Raycast (rays.transform.position, fwd, out hit, 3.0f)) {
			_stena = CheckCollisionType (hit.collider);
		}
		if (!_stena) {
			stena = false;
		} else {
			
			stena = true;
		}
		
	}
	
	public bool CheckCollisionType (Collider col)
	{
		
		// Only vehicles and the main bus stop a pedestrian.
		if (col.tag == "MainBus" || col.tag == "Bus" || col.tag == "TrafficCar") {
			return true;
		}
		
		
		return false;
		
	}
	
	
	
	
	
	public bool CheckOnPosition (Vector3 st, Vector3 end, float offset)
	{
		
		if (st.x <= end.x + offset & st.x >= end.x - offset & st.z <= end.z + offset & st.z >= end.z - offset) {
			return true;
		} else {
			return false;
		}
	}
	
	
	public void CheckWP ()
	{
		// A waypoint counts as reached within 0.5 units on x and z.
		if (CheckOnPosition (iam.position, target, 0.5f)) {
			thiswp++;
			
			if (thiswp >= waypoints.Length) {
				thiswp = 0;
			}
			
			
			
			// The new target uses the height the pedestrian has at the moment it switches
			// waypoints.
			target = new Vector3 (
				waypoints [thiswp].transform.position.x,
				iam.position.y,
				waypoints [thiswp].transform.position.z
			);
			
		}
		
	}
	
	
}
