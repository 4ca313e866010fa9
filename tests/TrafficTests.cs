/*
 * Exercises the traffic scripts: waypoint-following cars, the traffic light cycle and its lamp
 * colours, pedestrians, and an AI car that steers round obstacles. Small static helpers build each
 * scripted object and give it waypoints, lamps or ray children. Each test then advances the scene
 * with Engine.Frame or Engine.Frames at a fixed step and checks positions, stages, colours or
 * animation state.
 */
using UnityEngine;
using Xunit;

public class TrafficTests : Level
{
	/// <summary>
	/// Takes flat x,z pairs, so (0, 10, 10, 10) yields two waypoints at (0,10) and (10,10); integer
	/// division drops an odd trailing value.
	/// </summary>
	static GameObject[] Waypoints (params float[] xz)
	{
		GameObject[] wps = new GameObject[xz.Length / 2];
		for (int i = 0; i < wps.Length; i++)
			wps [i] = Make ("wp", "Untagged", xz [2 * i], xz [2 * i + 1]);
		return wps;
	}

	static Trafficlight Light (float z, int stage)
	{
		// Every field, including the three lamps, is set before SetActive(true).
		GameObject go = Make ("light", "TrafficLight", 0, z, 1);
		Trafficlight light = go.AddComponent<Trafficlight> ();
		light.stage = stage;
		light.GreenLight = Lamp ();
		light.YellowLight = Lamp ();
		light.RedLight = Lamp ();
		go.SetActive (true);
		return light;
	}

	static GameObject Lamp ()
	{
		GameObject go = new GameObject ("lamp");
		go.AddComponent<Renderer> ();
		return go;
	}

	/// <summary>
	/// Returns the colours in green, yellow, red order, which is the order the expected arrays in
	/// TrafficLightCyclesWithItsLamps use.
	/// </summary>
	static Color[] Lamps (Trafficlight light)
	{
		return new Color[] { light.GreenLight.renderer.material.color, light.YellowLight.renderer.material.color, light.RedLight.renderer.material.color };
	}

	static GameObject Car (float speed, params GameObject[] waypoints)
	{
		GameObject go = Make ("car", "TrafficCar", 0, 0, 2);
		TrafficCar car = go.AddComponent<TrafficCar> ();
		car.waypoints = waypoints;
		car.speed = speed;
		// One ray child, placed 1.5 ahead along z.
		car.rays = new GameObject[] { Child (go, "ray", "Untagged", 0, 1.5f) };
		go.SetActive (true);
		return go;
	}

	[Fact]
	public void TrafficCarDrivesItsLoopAndStandsBeforeTheBus ()
	{
		// From the origin the loop runs 10+10+10+10 = 40 units, which takes 8 s at speed 5, inside
		// the 10 s that 100 frames of 0.1 s cover.
		GameObject car = Car (5, Waypoints (0, 10, 10, 10, 10, 0, 0, 0));
		bool cornerReached = false, backHome = false;
		for (int i = 0; i < 100; i++) {
			Engine.Frame (0.1f);
			cornerReached |= Vector3.Distance (car.transform.position, new Vector3 (10, 0, 10)) < 0.6f;
			// backHome only counts once the far corner has been seen, so merely starting at the
			// origin does not pass.
			backHome |= cornerReached && car.transform.position.magnitude < 0.6f;
		}
		Assert.True (backHome);

		// The bus goes 4 units ahead on the current heading. One frame lets the car react, and
		// then it must not move for 10 frames.
		Vector3 ahead = car.transform.position + car.transform.forward * 4;
		Make ("bus", "MainBus", ahead.x, ahead.z, 2).SetActive (true);
		Engine.Frame (0.1f);
		Vector3 stood = car.transform.position;
		Engine.Frames (10, 0.1f);
		Assert.Equal (stood, car.transform.position);
	}

	[Fact]
	public void TrafficCarStandsWhenOneOfItsRaysSeesTheBus ()
	{
		GameObject car = Car (5, Waypoints (0, 20));
		TrafficCar script = car.GetComponent<TrafficCar> ();
		// The added ray at x = 2.5 faces a plain post, while the first ray faces the bus at z = 4.
		script.rays = new GameObject[] { script.rays [0], Child (car, "right ray", "Untagged", 2.5f, 1.5f) };
		Make ("bus", "MainBus", 0, 4, 2).SetActive (true);
		Make ("post", "Untagged", 2.5f, 4, 1).SetActive (true);
		Engine.Frames (5, 0.1f);
		Assert.Equal (Vector3.zero, car.transform.position);
	}

	[Fact]
	public void TrafficCarStandsAtRedAndGoesOnAtGreen ()
	{
		// The light at z = 4 starts at stage 2. After 5 s it is still at stage 2 and the car has
		// not moved. At 11 s it is back at stage 0 and the car is past z = 2.
		Trafficlight light = Light (4, 2);
		GameObject car = Car (5, Waypoints (0, 20));
		Engine.Frames (50, 0.1f);
		Assert.Equal (2, light.stage);
		Assert.Equal (Vector3.zero, car.transform.position);
		Engine.Frames (60, 0.1f);
		Assert.Equal (0, light.stage);
		Assert.True (car.transform.position.z > 2);
	}

	[Fact]
	public void TrafficLightCyclesWithItsLamps ()
	{
		Trafficlight light = Light (0, 0);
		// Uses 1 s frames: green after 1 s, yellow after 11 s, red after 16 s, and stage 0 with
		// green again after 21 s.
		light.time = 4;
		Engine.Frame (1);
		Assert.Equal (new Color[] { Color.green, Color.black, Color.black }, Lamps (light));
		Engine.Frames (10, 1);
		Assert.Equal (new Color[] { Color.black, Color.yellow, Color.black }, Lamps (light));
		Engine.Frames (5, 1);
		Assert.Equal (new Color[] { Color.black, Color.black, Color.red }, Lamps (light));
		Engine.Frames (5, 1);
		Assert.Equal (0, light.stage);
		Assert.Equal (new Color[] { Color.green, Color.black, Color.black }, Lamps (light));
	}

	[Fact]
	public void PedestrianWalksItsLoopAndStandsBeforeACar ()
	{
		GameObject go = Make ("walker", "Human", 0, 0);
		TrafficHuman human = go.AddComponent<TrafficHuman> ();
		Animation anim = go.AddComponent<Animation> ();
		human.waypoints = Waypoints (0, 4, 0, 0);
		human.speed = 2;
		human.rays = Child (go, "ray", "Untagged", 0, 0.5f);
		go.SetActive (true);
		Engine.Frames (10, 0.1f);
		Assert.True (anim.isPlaying);
		// At speed 2, 1 s puts the walker at z = 2, checked to two decimals. By 4 s it has reached
		// z = 4 and turned back, so z < 3.
		Assert.Equal (2, go.transform.position.z, 2);
		Engine.Frames (30, 0.1f);
		Assert.True (go.transform.position.z < 3);

		// A car at z = 6 lies on the walker's path. Once the walker stops, its animation must stop
		// and its position must stay fixed.
		Make ("car", "TrafficCar", 0, 6, 2).SetActive (true);
		Engine.Frames (40, 0.1f);
		Vector3 stood = go.transform.position;
		Engine.Frames (5, 0.1f);
		Assert.False (anim.isPlaying);
		Assert.Equal (stood, go.transform.position);
	}

	[Fact]
	public void TrafficAICarGoesRoundAnObstacleAndBackOnCourse ()
	{
		GameObject go = Make ("ai", "TrafficCar", 0, 0);
		CarTrafficAI car = go.AddComponent<CarTrafficAI> ();
		car.waypoints = Waypoints (0, 60, 0, 0);
		car.ForvardRay = new Transform[] { Child (go, "front", "Untagged", 0, 1.5f).transform };
		car.LeftRay = new Transform[] { Child (go, "left", "Untagged", -1.5f, 0).transform };
		car.RightRay = new Transform[] { Child (go, "right", "Untagged", 1.5f, 0).transform };
		go.SetActive (true);
		Make ("obstacle", "TrafficCar", 0, 8, 2).SetActive (true);
		float leftmost = 0;
		// The Time.time < 20 assertion ends the loop if the car never passes z = 12.
		while (go.transform.position.z < 12) {
			Engine.Frame (0.1f);
			Vector3 p = go.transform.position;
			leftmost = System.Math.Min (leftmost, p.x);
			Assert.False (p.x > -1 && p.z > 7 && p.z < 9, "drove through the obstacle");
			Assert.True (Time.time < 20);
		}
		// A leftmost x below -1 shows the car went round on the left. After 20 more frames it must
		// face +z again.
		Assert.True (leftmost < -1);
		Engine.Frames (20, 0.1f);
		Assert.True (go.transform.forward.z > 0.99f);
	}
}
