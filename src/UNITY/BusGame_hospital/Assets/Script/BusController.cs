/*
 * Runs the school-bus round: it tracks whether the bus entered a BusStop or SchoolStop trigger
 * within 3 units of its centre and shows the door buttons to match. Opening the doors at a BusStop
 * sets that stop's busIn flag, and at a SchoolStop it calls PassagersExit. Red-light offences and
 * crashes go to the MAIN object. Waypoint triggers are removed and counted, and schoolWP is
 * switched on when none remain.
 */
using UnityEngine;

public class BusController : MonoBehaviour {
	public GameObject button_open;
	public GameObject button_close;
	public GameObject schoolWP;
	
	Transform iam;
	GameObject busstopgo;
	bool onBusStop;
	public bool doors_open;
	GameObject[] wps;
	string stoptype;
	public int PassagerCount;
	public int WaypointsCount;
	GameObject main;
	
	void Start () {
		main = GameObject.FindGameObjectWithTag ("MAIN");

		iam = transform;

		CheckWaypoints ();
	}

	void LateUpdate () {
		// Only the buttons refresh every frame. Waypoints are recounted at Start and on trigger
		// events.
		CheckDoor ();
	}
	
	public void PassagerEnter () {
		PassagerCount++;
	}

	void OnTriggerEnter (Collider go) {
		CheckWaypoints ();

		if(go.tag == "TrafficLight") {
			Trafficlight trafficlight = go.GetComponent <Trafficlight>();
			if(trafficlight.stage == 2) {
				Offense();
			}
		}
		
		if(go.tag == "BusStop") {
			this.BusStop (go.gameObject);
		}
		
		if(go.tag == "SchoolStop") {
			this.SchoolStop (go.gameObject);
		}
		
		if(go.tag == "Waypoint") {
			Destroy (go.gameObject);
			// FindGameObjectsWithTag returns only active objects, so deactivating the waypoint
			// lets the recount below exclude it in this same frame, before Destroy completes.
			go.gameObject.SetActive (false);
			CheckWaypoints ();
		}
	}
	
	void OnTriggerExit (Collider go) {
		CheckWaypoints ();

		if(go.tag == "BusStop" || go.tag == "SchoolStop") {
			// stoptype and busstopgo are kept after leaving, so a later OpenDoor or CloseDoor
			// still acts on the last stop entered.
			onBusStop = false;
		}
	}
	
	void OnCollisionEnter (Collision col) {
		if(col.collider.tag == "TrafficCar" || col.collider.tag == "TrafficLight" || col.collider.tag == "Human" || col.collider.tag == "HumanTraffic" || col.collider.tag == "House") {
			GameOver ();
		}
	}

	void CheckWaypoints () {
		wps = GameObject.FindGameObjectsWithTag ("Waypoint");
		WaypointsCount = wps.Length;

		if(WaypointsCount <= 0 && schoolWP != null) {
			schoolWP.SetActive(true);
		}
	}

	/// <summary>
	/// Follows the same button rules as the ambulance, but without a check for unassigned buttons.
	/// </summary>
	void CheckDoor() {
		if(onBusStop) {
			if(doors_open) {
				button_open.SetActive(false);
				button_close.SetActive(true);
			}
			else {
				button_open.SetActive(true);
				button_close.SetActive(false);
			}
		}
		else if(!onBusStop && doors_open) {
			button_open.SetActive(false);
			button_close.SetActive(true);
		}
		else {
			button_open.SetActive(false);
			button_close.SetActive(false);
		}
	}

	void OpenDoor() {
		main.SendMessage ("closedDoors", false);
		doors_open = true;
		
		// stoptype comes from the last stop entered. Before any stop it is null, so only the MAIN
		// message and the flag change.
		if(stoptype == "BusStop") {
			BusStop busstop = busstopgo.GetComponent <BusStop>();
			busstop.busIn = doors_open;
		} else if(stoptype == "SchoolStop") {
			SchoolStop schoolstop = busstopgo.GetComponent <SchoolStop>();
			schoolstop.PassagersExit();
		}
	}
	
	void CloseDoor() {
		main.SendMessage ("closedDoors", true);
		doors_open = false;
		
		// Only a BusStop has a close action; a SchoolStop is left unchanged.
		if(stoptype == "BusStop") {
			BusStop busstop = busstopgo.GetComponent <BusStop>();
			busstop.busIn = doors_open;
		}
	}

	void Offense () {
		main.SendMessage ("AddOffense");
	}
	
	void GameOver () {
		main.SendMessage ("CancelGame", false);
	}
	
	void BusStop (GameObject go) {
		stoptype = "BusStop";
		busstopgo = go;
		// BusStopDone is sent on every entry, whether or not the range check below passes.
		main.SendMessage ("BusStopDone", busstopgo);
		
		float maxrange = 3f;
		
		// The bus must lie inside a 6×6 square around the stop in x and z, and y is ignored. E.g.
		// a stop at the origin accepts the bus at (2, 0, -3) but not at (3.5, 0, 0). The check
		// runs only on entry.
		if (iam.position.x <= go.transform.position.x + maxrange && iam.position.x >= go.transform.position.x - maxrange
		    && iam.position.z <= go.transform.position.z + maxrange && iam.position.z >=  go.transform.position.z - maxrange) {
			onBusStop = true;
		} else {
			onBusStop = false;
		}
	}
	
	void SchoolStop (GameObject go) {
		stoptype = "SchoolStop";
		busstopgo = go;
		
		float maxrange = 3f;
		
		if (iam.position.x <= go.transform.position.x + maxrange && iam.position.x >= go.transform.position.x - maxrange
		    && iam.position.z <= go.transform.position.z + maxrange && iam.position.z >=  go.transform.position.z - maxrange) {
			onBusStop = true;
		} else {
			onBusStop = false;
		}
	}
}
