using UnityEngine;
using Xunit;

// The engine's state is global, as Unity's is: tests run one at a time, each from an empty scene.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Level
{
	protected Level ()
	{
		// xUnit builds a new instance for each test, so every test starts from a reset engine.
		Engine.Reset ();
	}

	// An object as a scene holds it, built inactive: a test sets its fields, then activates it.
	protected static GameObject Make (string name, string tag, float x, float z, float size = 0, bool trigger = false)
	{
		// A size of 0 leaves the object without a collider, so nothing can touch it.
		GameObject go = Engine.Create (name, tag, false);
		go.transform.position = new Vector3 (x, 0, z);
		if (size > 0) {
			BoxCollider box = go.AddComponent<BoxCollider> ();
			box.size = Vector3.one * size;
			box.isTrigger = trigger;
		}
		return go;
	}

	protected static GameObject Child (GameObject parent, string name, string tag, float x, float z)
	{
		GameObject go = Engine.Create (name, tag);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3 (x, 0, z);
		return go;
	}

	protected static GameObject Mesh (string name)
	{
		GameObject go = Engine.Create (name, "Untagged", false);
		go.AddComponent<TextMesh> ();
		go.AddComponent<setTextToMesh> ();
		go.SetActive (true);
		return go;
	}

	// MAIN with its game script, its menus and its time mesh.
	protected static GuiInGameController MainObject (float timer = 60)
	{
		GameObject main = Make ("MAIN", "MAIN", 0, 0);
		GuiInGameController gui = main.AddComponent<GuiInGameController> ();
		// The clock runs 60 s unless a test asks for less.
		gui.myTimer = timer;
		gui.timeMesh = Mesh ("Time");
		gui.winmenu = new GameObject ("win");
		gui.losemenu = new GameObject ("lose");
		gui.pausemenu = new GameObject ("pause");
		gui.menus = new GameObject ("menus");
		gui.gui = new GameObject ("gui");
		main.SetActive (true);
		return gui;
	}

	protected static string Text (GameObject go)
	{
		return go.GetComponent<TextMesh> ().text;
	}

	// the pedal: the vehicle runs at this speed for the time given, then stands for a frame
	protected static void Drive (GameObject vehicle, float speed, float seconds)
	{
		// The 0.01 margin absorbs float drift in t: 0.8 s runs exactly 8 frames, and 10 m/s moves
		// the vehicle 8 m.
		for (float t = 0; t < seconds - 0.01f; t += 0.1f) {
			vehicle.rigidbody.velocity = vehicle.transform.forward * speed;
			Engine.Frame (0.1f);
		}
		// The standing frame means the vehicle leaves Drive stopped, so any speed check afterwards
		// reads 0.
		vehicle.rigidbody.velocity = Vector3.zero;
		Engine.Frame (0.1f);
	}
}
