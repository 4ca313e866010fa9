// The host's part, as Unity's would be: builds one school-bus level in code the way its scene would, then
// plays frames and presses what a player presses. What it prints is read from the game's objects.
using System;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Returns the object inactive, so scripts the caller adds wake only at its SetActive (true),
	/// after their fields are set; a zero box adds no collider.
	/// </summary>
	static GameObject Build (string name, string tag, float x, float z, Vector3 box, bool trigger)
	{
		GameObject go = Engine.Create (name, tag, false);
		go.transform.position = new Vector3 (x, 0, z);
		if (box != Vector3.zero) {
			BoxCollider collider = go.AddComponent<BoxCollider> ();
			collider.size = box;
			collider.isTrigger = trigger;
		}
		return go;
	}

	/// <summary>
	/// A solid unit box tagged Human whose Passager gets the Animation on the same object before
	/// SetActive wakes them both.
	/// </summary>
	static GameObject Human (string name, float x, float z)
	{
		GameObject go = Build (name, "Human", x, z, Vector3.one, false);
		go.AddComponent<Passager> ().anim = go.AddComponent<Animation> ();
		go.SetActive (true);
		return go;
	}

	/// <summary>
	/// Made active at once and without a collider; as parent is set before localPosition, x is the
	/// door's offset along the bus's own right axis, so -1.5 and 1.5 put one at each side.
	/// </summary>
	static GameObject Door (GameObject bus, float x)
	{
		GameObject door = Engine.Create ("door", "BusDoor");
		door.transform.parent = bus.transform;
		door.transform.localPosition = new Vector3 (x, 0, 0);
		return door;
	}

	// the pedal held at this speed for the time given
	static void Drive (GameObject bus, float speed, float seconds)
	{
		// One 0.1 s frame per pass; the 0.01 margin keeps float rounding of t from adding a frame.
		// Example: speed 10 for 0.8 s is 8 frames, 8 units along +z from z 0, so the 4-long box
		// spans z 6 to 10 and overlaps the stop's trigger at 9.5 to 10.5.
		for (float t = 0; t < seconds - 0.01f; t += 0.1f) {
			// Set every frame because BusDriver.Update may zero or turn the velocity, and Update
			// runs before Step moves the body.
			bus.rigidbody.velocity = bus.transform.forward * speed;
			Engine.Frame (0.1f);
		}
		// The extra frame runs Update and Step once with the bus standing still.
		bus.rigidbody.velocity = Vector3.zero;
		Engine.Frame (0.1f);
	}

	static void Main ()
	{
		Application.loadedLevelName = "1scene";

		GameObject main = Build ("MAIN", "MAIN", 0, 0, Vector3.zero, false);
		GuiInGameController gui = main.AddComponent<GuiInGameController> ();
		// Inactive until both components are added, so they wake together at SetActive.
		gui.timeMesh = Engine.Create ("time", "Untagged", false);
		gui.timeMesh.AddComponent<TextMesh> ();
		gui.timeMesh.AddComponent<setTextToMesh> ();
		gui.timeMesh.SetActive (true);
		// Active, empty objects; the run reads three of them back by activeSelf at the end.
		gui.winmenu = new GameObject ("win menu");
		gui.losemenu = new GameObject ("lose menu");
		gui.pausemenu = new GameObject ("pause menu");
		gui.menus = new GameObject ("menus");
		gui.gui = new GameObject ("gui");
		main.AddComponent<BusDriver> ();
		main.SetActive (true);

		GameObject bus = Build ("bus", "MainBus", 0, 0, new Vector3 (2, 2, 4), false);
		// Engine.Step moves only objects with a Rigidbody, and only their overlaps send trigger or
		// collision messages.
		bus.AddComponent<Rigidbody> ();
		BusController controller = bus.AddComponent<BusController> ();
		controller.button_open = new GameObject ("open button");
		controller.button_close = new GameObject ("close button");
		controller.schoolWP = Build ("school waypoint", "Untagged", 0, 45, Vector3.zero, false);
		Door (bus, -1.5f);
		Door (bus, 1.5f);
		bus.SetActive (true);

		// A trigger, so when the bus enters, both objects get OnTriggerEnter rather than
		// OnCollisionEnter.
		GameObject stop = Build ("bus stop", "BusStop", 0, 10, Vector3.one, true);
		stop.AddComponent<BusStop> ().humans = new GameObject[] { Human ("Ann", 4, 10), Human ("Bob", 5, 12) };
		stop.SetActive (true);

		GameObject light = Build ("traffic light", "TrafficLight", 0, 20, Vector3.one, true);
		light.AddComponent<Trafficlight> ().stage = 2;
		light.SetActive (true);
		Build ("waypoint", "Waypoint", 0, 30, Vector3.one, true).SetActive (true);

		// Kept out of the scene, so its Passager never wakes and tag searches never find it; a
		// copy from Object.Instantiate would get anim pointing at the copy's own Animation.
		GameObject pupil = Engine.Prefab ("pupil");
		pupil.AddComponent<BoxCollider> ();
		pupil.AddComponent<Passager> ().anim = pupil.AddComponent<Animation> ();
		GameObject school = Build ("school stop", "SchoolStop", 0, 40, Vector3.one, true);
		SchoolStop schoolStop = school.AddComponent<SchoolStop> ();
		schoolStop.passagers = new GameObject[] { pupil };
		schoolStop.school = Build ("school", "Untagged", 10, 42, Vector3.zero, false);
		school.SetActive (true);

		Drive (bus, 10, 0.8f);
		Console.WriteLine ("At the bus stop: open button shown " + controller.button_open.activeSelf);
		bus.SendMessage ("OpenDoor");
		// Forty 0.1 s frames, four seconds of game time with the doors open.
		Engine.Frames (40, 0.1f);
		Console.WriteLine ("Passengers on board: " + controller.PassagerCount);
		bus.SendMessage ("CloseDoor");

		// 14 frames, 14 more units along the bus's forward.
		Drive (bus, 10, 1.4f);
		Console.WriteLine ("Through the red light (stage " + light.GetComponent<Trafficlight> ().stage + "): score " + gui.GetScore ());
		Drive (bus, 10, 1.8f);
		Console.WriteLine ("Waypoints left: " + controller.WaypointsCount + ", school waypoint shown " + controller.schoolWP.activeSelf);
		Console.WriteLine ("At the school: open button shown " + controller.button_open.activeSelf);
		bus.SendMessage ("OpenDoor");
		Engine.Frame (0.1f);

		Console.WriteLine ("Time mesh: " + gui.timeMesh.GetComponent<TextMesh> ().text);
		foreach (GameObject menu in new GameObject[] { gui.winmenu, gui.losemenu, gui.pausemenu })
			if (menu.activeSelf)
				Console.WriteLine ("Menu shown: " + menu.name);
		// GetInt gives 0 for a key that was never set.
		Console.WriteLine ("1LevelScore " + PlayerPrefs.GetInt ("1LevelScore") + ", 1LevelBest " + PlayerPrefs.GetInt ("1LevelBest"));
		Console.WriteLine ("Debug log:");
		// Holds Debug.Log and LogError lines, including SendMessage calls with no receiver and
		// script exceptions that Engine.Call caught.
		foreach (string line in Engine.log)
			Console.WriteLine ("  " + line);
	}
}
