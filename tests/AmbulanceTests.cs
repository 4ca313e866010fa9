using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AmbulanceTests : Level
{
	[Fact]
	public void ProgressBarFollowsTheBusToTheNextStop ()
	{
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
		Assert.Equal (500, progress.progress, 2);
		bus.transform.position = new Vector3 (0, 0, 50);
		Engine.Frame (0.1f);
		Assert.Equal (250, progress.progress, 2);
		Assert.Contains (Engine.drawn, d => d.Value == "icon" && d.Key.x == progress.progress);
		Assert.Contains (Engine.drawn, d => d.Value == "Stop");
		Assert.Contains (Engine.drawn, d => d.Value == "You");

		go.SendMessage ("BusStopDone", first);
		Engine.Frame (0.1f);
		Assert.Equal (new GameObject[] { second }, progress.busstops);
		Assert.Null (GameObject.Find ("stop1"));
		Assert.Equal (500, progress.progress, 2);
	}
}
