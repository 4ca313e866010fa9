/*
 * Watches busIn each frame and, on each change, calls every listed human's Passager once: toward a
 * random bus door when the bus arrives, back home when it leaves.
 */
using UnityEngine;
using System.Collections;

public class BusStop : MonoBehaviour {
	public bool busIn;
	public GameObject bus;
	public GameObject target;
	public GameObject[] humans;
	public GameObject[] doors;
	public bool humansStay = true;

	void Start () {
		doors = GameObject.FindGameObjectsWithTag ("BusDoor");
	}

	IEnumerator Wait (int time) {
		yield return new WaitForSeconds (time);
	}

	void Update () {
		if (busIn && humansStay) {
			// humansStay acts as a latch, so orders go out only when busIn changes.
			humansStay = false;
			foreach(GameObject human in humans) {
				Passager script = human.GetComponent<Passager>();
				script.GoToTarget(doors[Random.Range(0, doors.Length)]);
			}
		} else if (!busIn && !humansStay) {
			humansStay = true;
			foreach(GameObject human in humans) {
				Passager script = human.GetComponent<Passager>();
				script.ReturnHome();
			}
		}
	}
}
