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
	}

	protected BusStop Stop (float z, float size, params float[] humansX)
	{
		GameObject go = Make ("stop", "BusStop", 0, z, size, true);
		BusStop stop = go.AddComponent<BusStop> ();
		stop.humans = System.Array.ConvertAll (humansX, x => Human (x, z));
		go.SetActive (true);
		return stop;
	}

	static GameObject Human (float x, float z)
	{
		GameObject go = Make ("human", "Human", x, z, 1);
		Passager passager = go.AddComponent<Passager> ();
		passager.anim = go.AddComponent<Animation> ();
		go.SetActive (true);
		return go;
	}

	// the pedal: the bus runs at this speed for the time given
	protected void Drive (float speed, float seconds)
	{
		for (float t = 0; t < seconds - 0.01f; t += 0.1f) {
			bus.rigidbody.velocity = bus.transform.forward * speed;
			Engine.Frame (0.1f);
		}
		bus.rigidbody.velocity = Vector3.zero;
	}

	[Fact]
	public void HumansAtTheStopBoardThroughTheOpenDoor ()
	{
		BusStop stop = Stop (10, 1, 4, -4);
		Drive (10, 0.8f);
		Assert.True (controller.button_open.activeSelf);
		Assert.False (controller.button_close.activeSelf);

		bus.SendMessage ("OpenDoor");
		Engine.Frames (40, 0.1f);
		Assert.Equal (2, controller.PassagerCount);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Human"));
		Assert.False (controller.button_open.activeSelf);
		Assert.True (controller.button_close.activeSelf);
	}

	[Fact]
	public void ClosingSendsTheOthersBackHome ()
	{
		BusStop stop = Stop (10, 1, 6, 8);
		Drive (10, 0.8f);
		bus.SendMessage ("OpenDoor");
		Engine.Frames (10, 0.1f);
		Vector3 walked = stop.humans [1].transform.position;
		Assert.True (walked.x < 7);
		bus.SendMessage ("CloseDoor");
		Engine.Frames (40, 0.1f);
		Assert.Equal (0, controller.PassagerCount);
		Assert.Equal (new Vector3 (6, 0, 10), stop.humans [0].transform.position);
		Assert.Equal (new Vector3 (8, 0, 10), stop.humans [1].transform.position);
		Assert.True (controller.button_open.activeSelf);
	}

	[Fact]
	public void NoOpenButtonAwayFromTheStop ()
	{
		Stop (10, 9, 6);
		Drive (10, 0.5f);
		Assert.False (controller.button_open.activeSelf);
		Assert.False (controller.button_close.activeSelf);
	}
}
