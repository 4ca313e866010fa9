/*
 * Drives a car around a looping list of waypoints, starting at StartWP. Each frame it first moves
 * on to the next waypoint once within 0.5 units on x and z. It then casts a ray forward from each
 * ray object and stands still if any hit is blocking. Otherwise it turns toward the target and
 * moves toward it at speed.
 */
using UnityEngine;

public class TrafficCar : MonoBehaviour
{
	
	public GameObject[] waypoints;
	
	public GameObject[] rays;
	public int StartWP;
	private int thiswp;
	private Vector3 target;
	public float speed;
	private bool stena=false;
	private Transform iam;
	
	void Start ()
	{
		
		
		iam = transform;
		thiswp = StartWP;
		// StartWP must be a valid index into waypoints.
		target = waypoints [thiswp].transform.position;
	}

	void Update ()
	{
		CheckWP ();
		CheckCollision ();
		if (!stena) {
			
			Vector3 relativePos = target - transform.position;
			
			// The same speed sets both the turn rate in radians per second and the travel in units
			// per second.
			float maxRadiansDelta = speed * Time.deltaTime;
			
			Vector3 newDirection = Vector3.RotateTowards (transform.forward, relativePos, maxRadiansDelta, 0f);
			
			Debug.DrawRay (transform.position, newDirection, Color.red);
			
			transform.rotation = Quaternion.LookRotation (newDirection);
			transform.position = Vector3.MoveTowards (transform.position, target, Time.deltaTime * speed);
		}
		
	}
	
	
	public void CheckCollision ()
	{
		bool _stena = false;
		
		for (int i = 0; i < rays.Length; i++) {
			
			RaycastHit hit;
			Vector3 fwd = rays [i].transform.TransformDirection (Vector3.forward);
			// Rays reach 3 units, and the results are OR-ed, so one blocking hit is enough to stop
			// the car.
			if (Physics.Raycast (rays [i].transform.position, fwd, out hit, 3.0f)) {
				_stena |= CheckCollisionType (hit.collider);
			}
		}
		
		if (!_stena) {
			stena = false;
		} else {
			
			stena = true;
		}
		
	}
	
	public bool CheckCollisionType (Collider col)
	{
		// Vehicles, the main bus and pedestrians always block.
		if (col.tag == "MainBus" || col.tag == "Bus" || col.tag == "TrafficCar" || col.tag == "Human") {
			return true;
		}
		
		if (col.tag == "TrafficLight") {
			
			Trafficlight Trafficlight = col.gameObject.GetComponent<Trafficlight> ();
			// A traffic light blocks only while its stage equals 2, and its object must carry a
			// Trafficlight component; any other tag never blocks.
			if (Trafficlight.stage == 2) {
				return true;
			} else {
				return false;
			}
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
		if (CheckOnPosition (iam.position, target, 0.5f)) {
			thiswp++;
			
			// Past the last waypoint the route wraps to index 0.
			if (thiswp >= waypoints.Length) {
				thiswp = 0;
			}
			
			
			
			target = waypoints [thiswp].transform.position;
			
		}
		
		
		
	}
	
	
}
