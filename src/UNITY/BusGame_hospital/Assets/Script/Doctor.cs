/*
 * Walks a spawned doctor along a five-point route built by TakePatient: the car side nearer the
 * patient, the patient, back to that side, the spawn point, then into the car. Each Update turns
 * it toward the current target and moves it there at 2 units per second, advancing once it is
 * within 0.5 in x and z. From the patient onward the patient is held at the nosilki object. At the
 * end it destroys itself and the patient and sends PassagerEnter to the MainBus object.
 */
using UnityEngine;

public class Doctor : MonoBehaviour {
	public GameObject nosilki;
	public Vector3[] waypoints;
	public int thiswp;
	public Vector3 spawn;
	public Vector3 inCar;
	public Vector3 right;
	public Vector3 left;
	public int TakePatWP;
	public Animation anim;
	
	GameObject pattemp;
	Vector3 initPos;
	Transform iam;
	bool movement;
	Vector3 target;
	GameObject bus;

	void Awake () {
		iam = transform;
		initPos = iam.position;
		bus = GameObject.FindGameObjectWithTag ("MainBus");
	}

	void Update() {
		CheckPatPos();

		if (movement) {
			CheckWP();
			
			Vector3 targetDir = target - transform.position;
			
			float step = 2F * Time.deltaTime;
			
			Vector3 newDir = Vector3.RotateTowards (transform.forward, targetDir, step, 0.0F);
			Debug.DrawRay (transform.position, newDir, Color.red);
			transform.rotation = Quaternion.LookRotation (newDir);
			transform.position = Vector3.MoveTowards (transform.position, target, Time.deltaTime * 2f);
			
		}
	}

	public void CheckPatPos() {
		// thiswp is the index of the next target. Tracing from 0: reaching waypoint 0 sets it to
		// 1, the next frame targets the patient with 2, and arriving at the patient makes it 3, so
		// carrying starts exactly there.
		if (movement && thiswp >= TakePatWP) {
			pattemp.transform.position = nosilki.transform.position;
			pattemp.transform.localRotation = transform.localRotation;
		}
	}

	public void CheckWP() {
		if (CheckOnPosition (iam.position, target, 0.5f)) {
			// Arrival at waypoints[4] leaves thiswp at 5, which ends the walk.
			if (thiswp >= waypoints.Length) {
				CancelMoving ();
			} else {
				target = waypoints [thiswp];
				thiswp += 1;
			}
		}
	}
	
	public void TakePatient(GameObject patient) {
		Vector3 spawnPatient = new Vector3(0, 0, 0);
		float distanceToLeft = Vector3.Distance (left, patient.transform.position);
		float distanceToRight = Vector3.Distance (right, patient.transform.position);
		// Chooses the side marker nearer the patient; a tie goes to the left.
		if (distanceToLeft > distanceToRight) {
			spawnPatient = right;
		} else {
			spawnPatient = left;
		}

		// The patient's BoxCollider is switched off before it is carried.
		BoxCollider box = patient.GetComponent<BoxCollider>();
		box.enabled = false;

		pattemp = patient;

		waypoints = new Vector3[5];
		waypoints[0] = spawnPatient;
		waypoints[1] = patient.transform.position;
		waypoints[2] = spawnPatient;
		waypoints[3] = spawn;
		waypoints[4] = inCar;

		TakePatWP = 3;
		thiswp = 0;
		target = waypoints [thiswp];
		movement = true;
		if (anim != null) {
			anim.Play();
		}
	}

	public void CancelMoving() {
		movement = false;
		Destroy (transform.gameObject);
		Destroy (pattemp);
		bus.SendMessage ("PassagerEnter");
	}
	
	public bool CheckOnPosition (Vector3 st, Vector3 end, float offset) {
		// Only x and z are compared, with inclusive bounds, so height differences never block
		// arrival.
		if (st.x <= end.x + offset && st.x >= end.x - offset && st.z <= end.z + offset && st.z >= end.z -offset) {
			return true;
		} else {
			return false;
		}
	}
}
