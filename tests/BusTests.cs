/*
 * Tests the bus level in an empty scene. The constructor builds MAIN with BusDriver, plus the bus
 * with its 2 × 2 × 4 box, Rigidbody, BusController, two door buttons and a BusDoor child at x =
 * 1.5. Stop, School and Trigger place the stops, waypoints and lights that a test drives through
 * with Level.Drive, where each 0.1 s frame at 10 m/s advances the bus 1 unit. The checks follow
 * boarding and alighting, the door buttons, pause, offences, crashes and steering.
 */
using UnityEngine;
using Xunit;

public class BusTests : Level
{
	protected GuiInGameController gui;
	protected GameObject bus;
	protected BusController controller;

	public BusTests ()
	{
		gui = MainObject ();
		bus = Make ("Bus", "MainBus", 0, 0);
		bus.AddComponent<BoxCollider> ().size = new Vector3 (2, 2, 4);
		bus.AddComponent<Rigidbody> ();
		controller = bus.AddComponent<BusController> ();
		controller.button_open = new GameObject ("open");
		controller.button_close = new GameObject ("close");
		Child (bus, "door", "BusDoor", 1.5f, 0);
		bus.SetActive (true);
		// Added after the bus is active, as BusDriver.Start finds the bus by its MainBus tag.
		gui.gameObject.AddComponent<BusDriver> ();
	}

	/// <summary>
	/// A trigger stop at z with the given size, holding one Passager human per x value, all at that
	/// z.
	/// </summary>
	protected BusStop Stop (float z, float size, params float[] humansX)
	{
		GameObject go = Make ("stop", "BusStop", 0, z, size, true);
		BusStop stop = go.AddComponent<BusStop> ();
		stop.humans = System.Array.ConvertAll (humansX, x => Human (x, z));
		go.SetActive (true);
		return stop;
	}

	void School (float z)
	{
		// A school at x = 10 and a stop whose pupil prefab the test expects to be copied once for
		// each passenger let out.
		GameObject go = Make ("school stop", "SchoolStop", 0, z, 1, true);
		SchoolStop stop = go.AddComponent<SchoolStop> ();
		GameObject pupil = Engine.Prefab ("pupil");
		pupil.tag = "Pupil";
		pupil.AddComponent<BoxCollider> ();
		pupil.AddComponent<Passager> ().anim = pupil.AddComponent<Animation> ();
		stop.passagers = new GameObject[] { pupil };
		stop.school = Make ("school", "Untagged", 10, z);
		go.SetActive (true);
	}

	static GameObject Trigger (string tag, float z)
	{
		GameObject go = Make (tag, tag, 0, z, 1, true);
		go.SetActive (true);
		return go;
	}

	static GameObject Human (float x, float z)
	{
		GameObject go = Make ("human", "Human", x, z, 1);
		Passager passager = go.AddComponent<Passager> ();
		passager.anim = go.AddComponent<Animation> ();
		go.SetActive (true);
		return go;
	}

	[Fact]
	public void HumansAtTheStopBoardThroughTheOpenDoor ()
	{
		// Humans stand at x = 4 and -4. After 8 frames the bus is at z = 8, with its box reaching
		// z = 10.
		BusStop stop = Stop (10, 1, 4, -4);
		Drive (bus, 10, 0.8f);
		Assert.True (controller.button_open.activeSelf);
		Assert.False (controller.button_close.activeSelf);

		bus.SendMessage ("OpenDoor");
		// Four seconds let both walk in: the count is 2, no Human is left, and the close button
		// replaces the open one.
		Engine.Frames (40, 0.1f);
		Assert.Equal (2, controller.PassagerCount);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Human"));
		Assert.False (controller.button_open.activeSelf);
		Assert.True (controller.button_close.activeSelf);
	}

	[Fact]
	public void ClosingSendsTheOthersBackHome ()
	{
		// Humans stand at 6 and 8; after 1 s of walking the farther one has passed x = 7.
		BusStop stop = Stop (10, 1, 6, 8);
		Drive (bus, 10, 0.8f);
		bus.SendMessage ("OpenDoor");
		Engine.Frames (10, 0.1f);
		Vector3 walked = stop.humans [1].transform.position;
		Assert.True (walked.x < 7);
		bus.SendMessage ("CloseDoor");
		// After closing, two frames move that human 0.2 back, 1 unit per second. Thirty-eight more
		// frames see both at their starting spots and none aboard.
		Engine.Frames (2, 0.1f);
		Assert.Equal (0.2f, Vector3.Distance (walked, stop.humans [1].transform.position), 3);
		Engine.Frames (38, 0.1f);
		Assert.Equal (0, controller.PassagerCount);
		Assert.Equal (new Vector3 (6, 0, 10), stop.humans [0].transform.position);
		Assert.Equal (new Vector3 (8, 0, 10), stop.humans [1].transform.position);
		Assert.True (controller.button_open.activeSelf);
	}

	[Fact]
	public void NoOpenButtonAwayFromTheStop ()
	{
		// This stop is 9 wide. The bus ends at z = 5, its centre outside the trigger's span of 5.5
		// to 14.5 although its box reaches 7, and neither button shows.
		Stop (10, 9, 6);
		Drive (bus, 10, 0.5f);
		Assert.False (controller.button_open.activeSelf);
		Assert.False (controller.button_close.activeSelf);
	}

	[Fact]
	public void PauseStopsTimeAndHoldsTheBusUntilResumed ()
	{
		// Two frames reach z = 2, then Escape is pressed. The next Drive finds the game paused,
		// time stopped and the GUI hidden.
		Drive (bus, 10, 0.2f);
		Engine.ReleaseKey (KeyCode.Escape);
		Drive (bus, 10, 0.2f);
		Assert.True (gui.pausemenu.activeSelf);
		Assert.False (gui.gui.activeSelf);
		Assert.Equal (0, Time.timeScale);
		// While paused, even a velocity set by hand is cleared by the next frame.
		bus.rigidbody.velocity = Vector3.forward * 10;
		Engine.Frame (0.1f);
		Assert.Equal (Vector3.zero, bus.rigidbody.velocity);

		// A second Escape resumes; a third pauses again, and Contune resumes, after which the bus
		// is expected at z = 5.
		Engine.ReleaseKey (KeyCode.Escape);
		Drive (bus, 10, 0.2f);
		Assert.False (gui.pausemenu.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Engine.ReleaseKey (KeyCode.Escape);
		Engine.Frame (0.1f);
		gui.Contune ();
		Drive (bus, 10, 0.2f);
		Assert.Equal (5, bus.transform.position.z, 3);
	}

	[Fact]
	public void WaypointsAreCollectedRedLightsCostAPointCrashesLose ()
	{
		// Built inactive; it is expected to show only once both Waypoints are collected.
		controller.schoolWP = Make ("school waypoint", "Untagged", 0, 50);
		Trigger ("Waypoint", 5);
		Trigger ("Waypoint", 10);
		Trafficlight light = Trigger ("TrafficLight", 15).AddComponent<Trafficlight> ();
		light.stage = 2;
		// At z = 5 the waypoint at 5 is taken but the one at 10 is not yet.
		Drive (bus, 10, 0.5f);
		Assert.Single (GameObject.FindGameObjectsWithTag ("Waypoint"));
		Assert.False (controller.schoolWP.activeSelf);
		Drive (bus, 10, 0.5f);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Waypoint"));
		Assert.True (controller.schoolWP.activeSelf);
		Assert.Equal (0, gui.GetScore ());
		// At z = 15, passing the stage-2 light costs a point but does not lose the level.
		Drive (bus, 10, 0.5f);
		Assert.True (controller.schoolWP.activeSelf);
		Assert.Equal (-1, gui.GetScore ());
		Assert.False (gui.losemenu.activeSelf);

		// A solid TrafficCar at z = 20; hitting it brings up the lose menu.
		Make ("car", "TrafficCar", 0, 20, 2).SetActive (true);
		Drive (bus, 10, 0.5f);
		Assert.True (gui.losemenu.activeSelf);
	}

	[Fact]
	public void LeavingTheSchoolStopHidesTheOpenButton ()
	{
		// At z = 8 the button shows. At z = 13 the box spans 11 to 15, past the trigger's far edge
		// at 10.5, and the button hides.
		School (10);
		Drive (bus, 10, 0.8f);
		Assert.True (controller.button_open.activeSelf);
		Drive (bus, 10, 0.5f);
		Assert.False (controller.button_open.activeSelf);
	}

	[Fact]
	public void PassengersGetOutAtTheSchoolAndWinTheLevel ()
	{
		Application.loadedLevelName = "1scene";
		School (10);
		// Two passengers are counted without boarding anyone.
		bus.SendMessage ("PassagerEnter");
		bus.SendMessage ("PassagerEnter");
		Drive (bus, 10, 0.8f);
		bus.SendMessage ("OpenDoor");
		// One frame after opening at the school the level is won, and 2 is stored as both score
		// and best.
		Engine.Frame (0.1f);
		Assert.True (gui.winmenu.activeSelf);
		Assert.Equal (2, PlayerPrefs.GetInt ("1LevelScore"));
		Assert.Equal (2, PlayerPrefs.GetInt ("1LevelBest"));
		GameObject[] pupils = GameObject.FindGameObjectsWithTag ("Pupil");
		Assert.Equal (2, pupils.Length);
		foreach (GameObject pupil in pupils) {
			// Two pupil copies, one per passenger, stand within 3 of the door at (1.5, 0, 8), the
			// door's offset on the bus at z = 8. Each heads for the school at (10, 0, 10).
			Assert.True (Vector3.Distance (pupil.transform.position, new Vector3 (1.5f, 0, 8)) < 3);
			Assert.Equal (new Vector3 (10, 0, 10), pupil.GetComponent<Passager> ().targetCalc);
		}
	}

	[Fact]
	public void TheBusStandsWhileItsDoorsAreOpen ()
	{
		// Once the doors open, the bus holds at z = 8 whatever the pedal does; after closing, five
		// frames take it to 13.
		Stop (10, 1, 6);
		Drive (bus, 10, 0.8f);
		bus.SendMessage ("OpenDoor");
		Drive (bus, 10, 0.5f);
		Assert.Equal (8, bus.transform.position.z, 3);
		bus.SendMessage ("CloseDoor");
		Drive (bus, 10, 0.5f);
		Assert.Equal (13, bus.transform.position.z, 3);
	}

	[Fact]
	public void AnOffenseOnTheWayLowersTheDeliveredScore ()
	{
		Application.loadedLevelName = "1scene";
		Stop (10, 1, 4, -4);
		School (40);
		Drive (bus, 10, 0.8f);
		bus.SendMessage ("OpenDoor");
		Engine.Frames (40, 0.1f);
		bus.SendMessage ("CloseDoor");
		Trigger ("TrafficLight", 20).AddComponent<Trafficlight> ().stage = 2;
		// Thirty frames take the bus from z = 8 to 38, its front at the school stop at 40. The 2
		// delivered, less 1 point for the stage-2 light at 20, store 1.
		Drive (bus, 10, 3);
		bus.SendMessage ("OpenDoor");
		Engine.Frame (0.1f);
		Assert.Equal (1, PlayerPrefs.GetInt ("1LevelScore"));
	}

	[Fact]
	public void RollingOverLosesTheLevel ()
	{
		// A roof child with Perevorot sits 2.5 ahead of the bus centre. The ground is a solid box
		// spanning z 9.5 to 10.5.
		GameObject roof = Child (bus, "roof", "Untagged", 0, 2.5f);
		roof.AddComponent<Perevorot> ();
		Make ("ground", "Ground", 0, 10, 1).SetActive (true);
		// With the bus at z = 5 the roof is at 7.5 and nothing is lost. Two more frames put it at
		// 9.5, the ground's edge, and the level is lost.
		Drive (bus, 10, 0.5f);
		Assert.False (gui.losemenu.activeSelf);
		Drive (bus, 10, 0.2f);
		Assert.True (gui.losemenu.activeSelf);
	}

	[Fact]
	public void DraggingTheWheelSteersTheBusLeftAndItSpringsBack ()
	{
		// The wheel sits at the origin, which the GUI camera maps to the screen middle, (400,
		// 240).
		GameObject go = Make ("wheel", "Untagged", 0, 0);
		wheel steering = go.AddComponent<wheel> ();
		steering.guicam = new GameObject ("gui camera").AddComponent<Camera> ();
		go.SetActive (true);
		Drive (bus, 10, 0.1f);
		// Drags a finger a quarter turn anticlockwise around that middle at radius 100, in
		// 10-degree steps, driving one frame after each.
		for (int angle = 0; angle <= 90; angle += 10) {
			float a = angle * Mathf.Deg2Rad;
			EasyTouch.Drag (new Vector2 (400 + 100 * (float)System.Math.Cos (a), 240 + 100 * (float)System.Math.Sin (a)));
			Drive (bus, 10, 0.1f);
		}
		float turned = go.transform.localRotation.z;
		// For an AnalogRotate value r, BusDriver yaws the bus by -r × 60 × 0.1 = -6r degrees per
		// moving frame. Negative yaw swings its forward toward -x, i.e. to the left.
		Assert.InRange (turned, 0.9f, 1);
		Assert.True (bus.transform.forward.x < -0.5f);
		// After release, 3 s let the wheel return to 0. The heading then stays fixed over five
		// more frames, so the bus no longer turns.
		EasyTouch.Release (Vector2.zero);
		Drive (bus, 10, 3);
		Assert.Equal (0, go.transform.localRotation.z);
		Vector3 heading = bus.transform.forward;
		Drive (bus, 10, 0.5f);
		Assert.Equal (heading, bus.transform.forward);
	}
}
