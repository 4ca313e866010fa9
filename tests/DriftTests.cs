/*
 * Tests drift scoring on level 5scene. The setup is a car with a size 2 box, a CarWheel reporting
 * the sideways part of its velocity, and two checkpoints at z = 15 and 30. The checkpoints are
 * widened to 40 so sideways drift still crosses them. Slide resets the velocity every frame,
 * moving the car 1.5 forward and 0.5 sideways per frame, while the tests read the pending and
 * banked score meshes, the totals and the stored score.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DriftTests : Level
{
	GuiInGameController gui;
	GameObject car;
	DriftController drift;

	public DriftTests ()
	{
		Application.loadedLevelName = "5scene";
		gui = MainObject ();
		car = Make ("car", "MainBus", 0, 0, 2);
		car.AddComponent<Rigidbody> ();
		drift = car.AddComponent<DriftController> ();
		drift.wheel = car.AddComponent<CarWheel> ();
		drift.scoreMesh = Mesh ("score");
		drift.addscoreMesh = Mesh ("add");
		drift.chechpoints = new List<GameObject> { Make ("cp0", "CheckPoint", 0, 15, 1, true), Make ("cp1", "CheckPoint", 0, 30, 1, true) };
		foreach (GameObject cp in drift.chechpoints)
			cp.collider.size = new Vector3 (40, 2, 1);
		car.SetActive (true);
	}

	// forward at 15 m/s (54 km/h), sliding sideways at 5 m/s unless told otherwise
	void Slide (int frames, float sideways = 5)
	{
		for (int i = 0; i < frames; i++) {
			car.rigidbody.velocity = new Vector3 (sideways, 0, 15);
			Engine.Frame (0.1f);
		}
	}

	[Fact]
	public void DriftScoreIsBankedAtCheckpointsAndWinsTheLevel ()
	{
		// Three frames of 5 m/s slip leave 6 pending. After ten frames the car, at z = 15, has
		// reached the first checkpoint, which banks 27 and lights the second.
		Slide (3);
		Assert.False (drift.chechpoints [1].activeSelf);
		Assert.Equal ("Score: 6", Text (drift.addscoreMesh));
		Slide (7);
		Assert.Equal (1, drift.curentCP);
		Assert.False (drift.chechpoints [0].activeSelf);
		Assert.True (drift.chechpoints [1].activeSelf);
		Assert.Equal (string.Empty, Text (drift.addscoreMesh));
		Assert.Equal ("Score: 27", Text (drift.scoreMesh));

		// Ten more frames reach z = 30: the win stores 57 and a style bonus of 2 × 19.
		Slide (10);
		Assert.True (gui.winmenu.activeSelf);
		Assert.Equal (57, gui.GetScore ());
		Assert.Equal (2 * 19, gui.GetStyleBonus ());
		Assert.Equal (57, PlayerPrefs.GetInt ("5LevelScore"));
	}

	[Fact]
	public void RoundedSlipsAndSpeedsOnATierEdgeScoreTheLowerTier ()
	{
		Slide (3, 2);
		Assert.Equal ("Score: 2", Text (drift.addscoreMesh));
		Slide (2, 3);
		Assert.Equal ("Score: 5", Text (drift.addscoreMesh));
		Assert.Equal (1, drift.totalStyle);

		// 92 km/h earns a speed bonus; then exactly 70 km/h, which earns none
		car.rigidbody.velocity = new Vector3 (5, 0, 25);
		Engine.Frames (2, 0.1f);
		// Speed is |(5, 0, 18.796)| ≈ 19.45 m/s, × 3.6 ≈ 70.02 km/h, which the test expects to add
		// nothing to totalSpeed.
		car.rigidbody.velocity = new Vector3 (5, 0, 18.796f);
		Engine.Frames (2, 0.1f);
		// totalSpeed is read after two frames at that speed and must not grow on a third.
		int total = drift.totalSpeed;
		Engine.Frame (0.1f);
		Assert.Equal (total, drift.totalSpeed);
	}

	[Fact]
	public void ACrashDropsThePendingScoreButABridgeDoesNot ()
	{
		// The car overlaps this solid Bridge by its third frame and the pending 6 survive. The
		// House placed 2 ahead of it clears them.
		Make ("bridge", "Bridge", 0, 5, 2).SetActive (true);
		Slide (3);
		Assert.Equal ("Score: 6", Text (drift.addscoreMesh));
		Make ("wall", "House", car.transform.position.x, car.transform.position.z + 2, 2).SetActive (true);
		Slide (1);
		Assert.Equal (string.Empty, Text (drift.addscoreMesh));
	}

	[Fact]
	public void NoScoreWithoutSlideOrSpeed ()
	{
		// A 0.5 m/s slip at about 92 km/h scores nothing, nor does a 5 m/s slip at about 25 km/h.
		for (int i = 0; i < 5; i++) {
			car.rigidbody.velocity = new Vector3 (0.5f, 0, 25);
			Engine.Frame (0.1f);
		}
		Assert.Equal ("Score: 0", Text (drift.scoreMesh));
		for (int i = 0; i < 5; i++) {
			car.rigidbody.velocity = new Vector3 (5, 0, 5);
			Engine.Frame (0.1f);
		}
		Assert.Equal ("Score: 0", Text (drift.scoreMesh));
	}
}
