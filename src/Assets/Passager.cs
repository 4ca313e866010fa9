/*
 * Moves a passenger either toward a bus door or back to its own start point. Each frame it turns
 * toward the target and places itself along the line by elapsed time. Within 0.3 units on x and z
 * of the target, a bus-bound passenger sends PassagerEnter to the bus and destroys itself;
 * otherwise its animation stops. GoToTarget or ReturnHome must set start, target, start time and
 * length before canmove turns movement on.
 */
using UnityEngine;

public class Passager : MonoBehaviour
{
	
	private Transform iam;
	public float startTime;
	public float journeyLength;
	public Vector3 start;
	public Vector3 target;
	public Vector3 targetCalc;
	private GameObject door;
	
	private bool canmove = false;
	
	public bool toBus;
	public Animation anim;
	public AnimationClip wait;
	public GameObject bus;
	
	void Start ()
	{
		anim.Play ("wait");
		iam = transform;
		start = iam.position;
		
		anim = transform.gameObject.GetComponent<Animation> ();
	
		bus = GameObject.FindGameObjectWithTag ("MainBus");
	}
	
	
	void Update ()
	{
		if (canmove) {
			
			if (toBus)
				targetCalc = new Vector3 (door.transform.position.x, 0, door.transform.position.z);
			Vector3 relativePos = targetCalc - start;
			float maxRadiansDelta = 7f * Time.deltaTime;
			Vector3 newDirection = Vector3.RotateTowards (transform.forward, relativePos, maxRadiansDelta, 0f);
			iam.rotation = Quaternion.LookRotation (newDirection);
		
				
			// Speed is fixed at 2 units per second, so after 3 s on a 12-unit journey the fraction
			// is 6/12 = 0.5, halfway; Lerp clamps anything past 1 to the target.
			float distCovered = (Time.time - startTime) * 2;
			float fracJourney = distCovered / journeyLength;
			iam.position = Vector3.Lerp (start, targetCalc, fracJourney);
		}
		
		// This arrival check runs even while canmove is false.
		if (CheckOnPosition (iam.position, targetCalc, 0.3f)) {
			
			if (toBus) {
				
				bus.SendMessage ("PassagerEnter");
				
				Destroy (transform.gameObject);
				
				
			} else {
				
				anim.Stop ();
			}
			
			
		}
		
	}
	
	
	/// <summary>
	/// Only x and z are compared, inclusive of the offset; height is ignored.
	/// </summary>
	public bool CheckOnPosition (Vector3 st, Vector3 end, float offset)
	{
		
		if (st.x <= end.x + offset & st.x >= end.x - offset & st.z <= end.z + offset & st.z >= end.z - offset) {
			return true;
		} else {
			return false;
		}
		
	}
	
	public void ReturnHome ()
	{
		toBus = false;
		canmove = false;
		// The old start becomes the target and the current position becomes the new start, so the
		// passenger walks back.
		targetCalc = start;
		start = iam.position;
		startTime = Time.time;
		journeyLength = Vector3.Distance (start, targetCalc);
		anim.Play ();
		canmove = true;
	
	}
	
	
	public void GoToTarget (GameObject t)
	{
		
		door = t;
		transform.gameObject.collider.enabled = false;
		toBus = true;
		canmove = false;
		target = t.transform.position;
		
		targetCalc = new Vector3 (target.x, 0, target.z);
		startTime = Time.time;
		// The length is measured to the unflattened target, while movement goes to targetCalc at y
		// 0.
		journeyLength = Vector3.Distance (start, target);
		anim.Play ();
		canmove = true;
		
	}
	
	
}
