/*
 * Runs the ambulance level's scripts in an empty scene. Build sets up several pieces: MAIN with
 * BusDriver, a camera whose CameraController has a top view at z = 20 and a 3D view at z = -5, the
 * ambulance with its doors and doctor spots, and a patient stop at z = 10. Each test drives the
 * car with Level.Drive, whose 0.1 s frames at 10 m/s move it 1 unit apiece. It sends OpenDoor and
 * CloseDoor as the buttons would, then checks the camera, doors, doctor, patient and score that
 * follow.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AmbulanceTests : Level
{
	GuiInGameController gui;
	GameObject car, camera, patient, stop;
	AmbulanceController ambulance;

	// MAIN, the camera with its two views, the ambulance and a patient stop at z = 10
	void Build ()
	{
		gui = MainObject ();
		camera = Make ("camera", "MainCamera", 0, -5);
		CameraController views = camera.AddComponent<CameraController> ();
		views.topView = Make ("top", "Untagged", 0, 20);
		views.threedView = Make ("3d", "Untagged", 0, -5);
		camera.SetActive (true);
		// Tagged MainBus so that BusDriver finds it. Its 4-long box puts its front at z = 10, the
		// stop, once Drive has run it 8 frames to z = 8.
		car = Make ("ambulance", "MainBus", 0, 0);
		car.AddComponent<BoxCollider> ().size = new Vector3 (2, 2, 4);
		car.AddComponent<Rigidbody> ();
		ambulance = car.AddComponent<AmbulanceController> ();
		ambulance.button_open = new GameObject ("open");
		ambulance.button_close = new GameObject ("close");
		ambulance.LeftMeshDoor = Child (car, "left door", "Untagged", -1, -2);
		ambulance.RightMeshDoor = Child (car, "right door", "Untagged", 1, -2);
		ambulance.doctorRespawn = Child (car, "respawn", "Untagged", 0, -2.5f);
		ambulance.doctorInCar = Child (car, "in car", "Untagged", 0, -1);
		ambulance.doctorLeft = Child (car, "left", "Untagged", -2, 0);
		ambulance.doctorRight = Child (car, "right", "Untagged", 2, 0);
		GameObject doctor = Engine.Prefab ("doctor");
		// The Doctor's nosilki field points back at the doctor object itself; the test expects
		// OpenDoor to spawn this prefab as doctor(Clone).
		doctor.AddComponent<Doctor> ().nosilki = doctor;
		ambulance.doctorPrefab = doctor;
		car.SetActive (true);
		// Added once the car is active, because BusDriver.Start looks the bus up by its MainBus
		// tag.
		gui.gameObject.AddComponent<BusDriver> ();
		// A solid patient at x = 5 beside the stop's trigger; the test checks that it moves off
		// and is then destroyed.
		patient = Make ("patient", "Untagged", 5, 10, 1);
		patient.SetActive (true);
		stop = Make ("patient stop", "PatientStop", 0, 10, 1, true);
		stop.AddComponent<PatientStop> ().patient = patient;
		stop.SetActive (true);
	}

	[Fact]
	public void TheDoctorCarriesThePatientIntoTheAmbulance ()
	{
		Build ();
		Progress progress = gui.gameObject.AddComponent<Progress> ();
		progress.busstops = new List<GameObject> { stop, Make ("hospital", "HospitalStop", 0, 90) };
		progress.progIcon = new Texture ();
		// 8 frames bring the car to z = 8 with its front at the stop, and the last frame stands
		// still, so the open button shows.
		Drive (car, 10, 0.8f);
		Assert.True (ambulance.button_open.activeSelf);
		car.SendMessage ("OpenDoor");
		// The camera has moved to the top view's position, and the doors have swung to yaw 80 and
		// 280, that is -80.
		Assert.Equal (new Vector3 (0, 0, 20), camera.transform.position);
		Assert.Equal (80, ambulance.LeftMeshDoor.transform.localEulerAngles.y, 3);
		Assert.Equal (280, ambulance.RightMeshDoor.transform.localEulerAngles.y, 3);
		Assert.NotNull (GameObject.Find ("doctor(Clone)"));
		// Thirty frames of pedal leave the car at z = 8, because with the doors open it stands.
		Drive (car, 10, 3);
		Assert.Equal (8, car.transform.position.z, 3);
		// Standing frames give the doctor time: after 1.5 s the patient is more than 1 unit from
		// (5, 0, 10).
		Drive (car, 0, 1.5f);
		Assert.True (Vector3.Distance (patient.transform.position, new Vector3 (5, 0, 10)) > 1);
		// After ten more seconds the doctor and patient are gone and the count is 1. The stop is
		// destroyed and dropped from Progress's list, leaving only the hospital.
		Drive (car, 0, 10);
		Assert.Null (GameObject.Find ("doctor(Clone)"));
		Assert.Null (GameObject.Find ("patient"));
		Assert.Equal (1, ambulance.PassagerCount);
		Assert.Null (GameObject.Find ("patient stop"));
		Assert.Single (progress.busstops);

		// Closing is allowed now that the patient is in. It restores the 3D view at z = -5 and
		// door yaw 0, and five frames then move the car from 8 to 13.
		car.SendMessage ("CloseDoor");
		Assert.Equal (new Vector3 (0, 0, -5), camera.transform.position);
		Assert.Equal (0, ambulance.LeftMeshDoor.transform.localEulerAngles.y, 3);
		Drive (car, 10, 0.5f);
		Assert.Equal (13, car.transform.position.z, 3);
	}

	[Fact]
	public void DoorsOpenOnlyBelowSpeedThreeAndCloseOnlyWithThePatientIn ()
	{
		Build ();
		Drive (car, 10, 0.8f);
		// At 4 m/s, above the limit of 3 in the test name, OpenDoor spawns no doctor and leaves
		// the camera where it was.
		car.rigidbody.velocity = Vector3.forward * 4;
		Engine.Frame (0.01f);
		car.SendMessage ("OpenDoor");
		Assert.Null (GameObject.Find ("doctor(Clone)"));
		Assert.Equal (new Vector3 (0, 0, -5), camera.transform.position);

		// With zero seconds Drive runs only its standing frame, so the speed is 0 and the doors
		// open. CloseDoor with the patient still outside changes nothing.
		Drive (car, 0, 0);
		car.SendMessage ("OpenDoor");
		car.SendMessage ("CloseDoor");
		Assert.Equal (new Vector3 (0, 0, 20), camera.transform.position);
		Assert.Equal (80, ambulance.LeftMeshDoor.transform.localEulerAngles.y, 3);
	}

	[Fact]
	public void WaypointsLeadToTheHospitalWhereTheLevelIsWon ()
	{
		Application.loadedLevelName = "2scene";
		Build ();
		// The patient stop is switched off and three passengers are set outright, so only the
		// waypoints, the light and the hospital are met.
		stop.SetActive (false);
		ambulance.PassagerCount = 3;
		// Built inactive; the test expects it to appear only after the waypoint at z = 5 is
		// collected.
		ambulance.hospitalWP = Make ("hospital waypoint", "WaypointHospital", 0, 30, 1, true);
		Make ("waypoint", "Waypoint", 0, 5, 1, true).SetActive (true);
		GameObject light = Make ("light", "TrafficLight", 0, 15, 1, true);
		light.AddComponent<Trafficlight> ().stage = 2;
		light.SetActive (true);
		Make ("hospital", "HospitalStop", 0, 40, 1, true).SetActive (true);
		// At z = 10, after 10 frames, the waypoint at 5 is gone and the hospital waypoint shows.
		Drive (car, 10, 1);
		Assert.Null (GameObject.Find ("waypoint"));
		Assert.True (ambulance.hospitalWP.activeSelf);
		// At z = 30 the hospital waypoint is taken, and passing the stage-2 light at 15 has left
		// the score at -1.
		Drive (car, 10, 2);
		Assert.Null (GameObject.Find ("hospital waypoint"));
		Assert.Equal (-1, gui.GetScore ());
		// At z = 50, past the hospital at 40, the level is won: 3 passengers less 1 point give the
		// stored 2.
		Drive (car, 10, 2);
		Assert.True (gui.winmenu.activeSelf);
		Assert.Equal (2, PlayerPrefs.GetInt ("2LevelScore"));
		Vector3 held = car.transform.position;
		// Time is restarted so that the unchanged position shows the win holds the car, not merely
		// that time stood still.
		Time.timeScale = 1;
		Drive (car, 10, 0.5f);
		Assert.Equal (held, car.transform.position);
	}

	[Fact]
	public void TouchingAPedestrianLosesTheLevel ()
	{
		Build ();
		// A solid Human in the lane at z = 5; five frames bring the car into it.
		Make ("walker", "Human", 0, 5, 1, true).SetActive (true);
		Drive (car, 10, 0.5f);
		Assert.True (gui.losemenu.activeSelf);
	}

	[Fact]
	public void ProgressBarFollowsTheBusToTheNextStop ()
	{
		// A bare MainBus and two stops at 100 and 150; only their positions matter here.
		GameObject bus = Make ("bus", "MainBus", 0, 0);
		bus.SetActive (true);
		GameObject first = Make ("stop1", "PatientStop", 0, 100), second = Make ("stop2", "PatientStop", 0, 150);
		first.SetActive (true);
		second.SetActive (true);
		GameObject go = Make ("MAIN", "MAIN", 0, 0);
		Progress progress = go.AddComponent<Progress> ();
		progress.busstops = new List<GameObject> { first, second };
		progress.progIcon = new Texture { name = "icon", width = 20, height = 20 };
		go.SetActive (true);
		Engine.Frame (0.1f);
		// With the bus 100 from the first stop, progress is 500. Moved to 50 away, it is 250, so
		// progress scales with the distance left.
		Assert.Equal (500, progress.progress, 2);
		bus.transform.position = new Vector3 (0, 0, 50);
		Engine.Frame (0.1f);
		Assert.Equal (250, progress.progress, 2);
		// The icon is drawn with its x at the progress value, alongside the Stop and You labels.
		Assert.Contains (Engine.drawn, d => d.Value == "icon" && d.Key.x == progress.progress);
		Assert.Contains (Engine.drawn, d => d.Value == "Stop");
		Assert.Contains (Engine.drawn, d => d.Value == "You");

		// Marking the first stop done removes it from the list and the scene. The next stop at 150
		// is again 100 away, so progress returns to 500.
		go.SendMessage ("BusStopDone", first);
		Engine.Frame (0.1f);
		Assert.Equal (new GameObject[] { second }, progress.busstops);
		Assert.Null (GameObject.Find ("stop1"));
		Assert.Equal (500, progress.progress, 2);
	}
}
