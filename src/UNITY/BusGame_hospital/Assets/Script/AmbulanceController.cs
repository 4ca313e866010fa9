/*
 * Runs the ambulance round: every LateUpdate it measures the speed of the MainBus-tagged body,
 * refreshes the door buttons and recounts Waypoint-tagged objects, switching on hospitalWP once
 * none remain. Trigger and collision callbacks send offences, game over, patient-stop arrival and
 * hospital completion to the MAIN object through SendMessage. Opening the doors at a patient stop
 * spawns a Doctor that walks to the stop's patient and carries it back. When the Doctor finishes
 * it calls PassagerEnter, which counts the passenger, reports the stop as done and allows the
 * doors to close.
 */
using UnityEngine;

public class AmbulanceController : MonoBehaviour {
	public GameObject button_open;
	public GameObject button_close;
	public GameObject LeftMeshDoor;
	public GameObject RightMeshDoor;
	public GameObject hospitalWP;
	public GameObject doctorPrefab;
	public GameObject doctorRespawn;
	public GameObject doctorInCar;
	public GameObject doctorLeft;
	public GameObject doctorRight;
	public GameObject[] wps;
	GameObject PatientStop;
	public int PassagerCount;
	public int WaypointsCount;
	
	bool beaconOn;
	bool doors_open;
	bool onPatientStop;
	bool canClose;
	GameObject main;
	GameObject camera;
	float speed;

	void Start () {
		CheckWaypoints ();

		main = GameObject.FindGameObjectWithTag ("MAIN");
		camera = GameObject.FindGameObjectWithTag ("MainCamera");
	}

	void LateUpdate () {
		GameObject Car = GameObject.FindGameObjectWithTag ("MainBus");
		// Projects velocity onto the car's forward and right axes and drops the vertical part;
		// e.g. with an unrotated car and velocity (3, 5, 4), forward gives 4, right gives 3 and
		// speed is 5. OpenDoor refuses to open above 3.
		speed = new Vector2 (Vector3.Dot (Car.rigidbody.velocity, Car.transform.forward), Vector3.Dot (Car.rigidbody.velocity, Car.transform.right)).magnitude;
		
		CheckDoor ();
		CheckWaypoints ();
	}

	/// <summary>
	/// Reached through SendMessage from Doctor.CancelMoving. Clearing onPatientStop hides the open
	/// button, so the same stop cannot spawn a second doctor until it is entered again.
	/// </summary>
	public void PassagerEnter () {
		canClose = true;
		PassagerCount++;
		main.SendMessage ("BusStopDone", PatientStop);
		onPatientStop = false;
	}

	void OnTriggerEnter (Collider go) {
		CheckWaypoints ();

		if(go.tag == "Human") {
			GameOver();
		}
		
		if(go.tag == "TrafficLight") {
			Trafficlight trafficlight = go.GetComponent <Trafficlight>();
			// A stage-2 light counts as an offence, but Offense records nothing while beaconOn is
			// true.
			if(trafficlight.stage == 2) {
				Offense();
			}
		}
		
		if(go.tag == "PatientStop") {
			PatientStop = go.gameObject;
			onPatientStop = true;
		}
		
		// Reaching the hospital ends the run: brakes are forced, the passenger total is reported,
		// then AllDone is sent.
		if(go.tag == "HospitalStop") {
			main.SendMessage ("forceBrake", true);
			main.SendMessage ("OutPassagers", PassagerCount);
			main.SendMessage ("AllDone");
		}
		
		if(go.tag == "Waypoint" || go.tag == "WaypointHospital") {
			// Destroy takes effect after the current frame, so the waypoint count drops on a later
			// CheckWaypoints call rather than the one at the top of this method.
			Destroy (go.gameObject);
		}
	}
	
	void OnTriggerExit (Collider go) {
		CheckWaypoints ();

		if(go.tag == "PatientStop") {
			PatientStop = null;
			onPatientStop = false;
		}
	}

	void OnCollisionEnter (Collision col) {
		if(col.collider.tag == "TrafficCar" || col.collider.tag == "TrafficLight" || col.collider.tag == "Human" || col.collider.tag == "HumanTraffic" || col.collider.tag == "House") {
			GameOver ();
		}
	}

	/// <summary>
	/// At a patient stop the button matching the door state is shown. Away from a stop, open doors
	/// show only the close button, and closed doors hide both. The method does nothing if either
	/// button is unassigned.
	/// </summary>
	void CheckDoor() {
		if(button_open == null || button_close == null)
			return;
		if(onPatientStop) {
			if(doors_open) {
				button_open.SetActive(false);
				button_close.SetActive(true);
			}
			else {
				button_open.SetActive(true);
				button_close.SetActive(false);
			}
		}
		else if(!onPatientStop && doors_open) {
			button_open.SetActive(false);
			button_close.SetActive(true);
		}
		else {
			button_open.SetActive(false);
			button_close.SetActive(false);
		}
	}
	
	void OpenDoor() {
		if (speed > 3f)
			return;
		// canClose stays false until PassagerEnter runs, so CloseDoor ignores every request made
		// before then.
		canClose = false;
		camera.SendMessage ("SetTopCam");
		main.SendMessage ("closedDoors", false);
		doors_open = true;
		AnimMeshDoor(doors_open);
		
		if(onPatientStop) {
			// The doctor gets world positions copied from four marker objects, then is sent to the
			// patient held by the current stop's PatientStop component.
			GameObject doctor = Instantiate (doctorPrefab, doctorRespawn.transform.position, Quaternion.identity) as GameObject;
			Doctor script = doctor.GetComponent<Doctor>();
			PatientStop scriptpat = PatientStop.GetComponent<PatientStop>();
			script.spawn = doctorRespawn.transform.position;
			script.inCar = doctorInCar.transform.position;
			script.left = doctorLeft.transform.position;
			script.right = doctorRight.transform.position;
			script.TakePatient(scriptpat.patient);
		}
	}
	
	void CloseDoor() {
		if (canClose) {
			camera.SendMessage ("SetThreedCam");
			main.SendMessage ("closedDoors", true);
			doors_open = false;
			AnimMeshDoor(doors_open);
		}
	}

	void AnimMeshDoor(bool open) {
		if(open) {
			// Open doors swing 80 degrees each way about local Y; closing resets both to zero.
			LeftMeshDoor.transform.localEulerAngles = new Vector3 (0f, 80f, 0f);
			RightMeshDoor.transform.localEulerAngles = new Vector3 (0f, -80f, 0f);
		} else {
			LeftMeshDoor.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			RightMeshDoor.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
		}
	}

	/// <summary>
	/// Runs at Start, in every LateUpdate and on every trigger event. hospitalWP is activated as
	/// soon as no Waypoint-tagged objects are left.
	/// </summary>
	void CheckWaypoints () {
		wps = GameObject.FindGameObjectsWithTag ("Waypoint");
		WaypointsCount = wps.Length;
		
		if(WaypointsCount <= 0 && hospitalWP != null) {
			hospitalWP.SetActive(true);
		}
	}
	
	void Offense () {
		if(!beaconOn) {
			main.SendMessage ("AddOffense");
		}
	}
	
	void GameOver () {
		main.SendMessage ("CancelGame", false);
	}
}
