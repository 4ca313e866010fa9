/*
 * Scores drifting. Each LateUpdate reads the wheel's sideways slip ratio, rounded and made
 * positive, and counts anything above 1 as a drift, for which ChechBonus sets per-frame points
 * from slip and speed. Update adds these points to a pending tempscore while speed exceeds 40 km/h
 * and time is not paused. Pending points are banked at each checkpoint and lost on hitting
 * anything but a Bridge. Checkpoints are shown one at a time, and passing the last sends score and
 * bonus totals to MAIN.
 */
using UnityEngine;
using System.Collections.Generic;


public class DriftController : MonoBehaviour {
	public GameObject scoreMesh;
	public GameObject addscoreMesh;
	
	public List<GameObject> chechpoints = new List<GameObject> ();
	
	public CarWheel wheel;
	public float SidewaysSlipRatio;
	
	public GUIStyle scoreStyle = new GUIStyle ();
	public GUIStyle scoreStylePlus = new GUIStyle ();
	public GUIStyle scoreStyleMinus = new GUIStyle ();
	
	float speed;
	float angspeed;
	
	int score;
	int tempscore;
	int offset;
	
	bool drift;
	GUIStyle style = new GUIStyle ();
	GameObject main;
	GameObject Car;
	bool isDone;
	
	public int curentCP;
	int speedBonus;
	int styleBonus;
	public int totalStyle;
	public int totalSpeed;
	float some;
	
	void Awake () {
	}

	void Start () {
		main = GameObject.FindGameObjectWithTag ("MAIN");
		Car = GameObject.FindGameObjectWithTag ("MainBus");

		curentCP = 0;
		ShowCP (curentCP);

		style.fontSize = 24;
		style.normal.textColor = Color.white;
		
		score = 0;
		offset = 0;
	}
	
	void LateUpdate () {
		
		SetScoreText();
		
		// Rounding first means a slip of 1.4 gives 1 and no drift, while 1.6 gives 2, offset 1 and
		// styleBonus 0.
		SidewaysSlipRatio = Mathf.Abs (Mathf.Round (wheel.getSidewaysSlipRatio ()));
		
		if (SidewaysSlipRatio <= 1f) {
			drift = false;
			offset = 0;
		} 
		else {
			drift = true;
			ChechBonus();
		}
	}
	
	void OnCollisionEnter (Collision col) {
		if (col.gameObject.tag != "Bridge") {
			tempscore = 0;
		}
	}
	
	void OnTriggerEnter (Collider col) {
		if (col.tag == "CheckPoint") {
			ChechCP (col.gameObject);
		}
	}
	
	void ChechBonus () {
		if (SidewaysSlipRatio > 1f && SidewaysSlipRatio <= 2f) {
			offset = 1;
			styleBonus = 0;
		}
		if (SidewaysSlipRatio > 2f && SidewaysSlipRatio <= 3f) {
			offset = 2;
			styleBonus = 1;
		}
		if (SidewaysSlipRatio > 3f) {
			offset = 3;
			styleBonus = 2;
		}
		// speed is in km/h. E.g. 85 gives speedBonus 1 and 120 gives 2.
		if (speed <= 70f) {
			speedBonus = 0;
		}
		if (speed > 70f) {
			speedBonus = 1;
		}
		if (speed > 100f) {
			speedBonus = 2;
		}
	}
	
	void ChechCP (GameObject go) {
		// Pending points are banked only here; a collision zeroes them before they count.
		score = score + tempscore;
		tempscore = 0;
		curentCP++;
		// When curentCP reaches the list size, ShowCP below receives an out-of-range index and
		// hides every checkpoint.
		if (curentCP >= chechpoints.Count) {
			isDone = true;
			main.SendMessage ("forceBrake", true);
			main.SendMessage ("SetScore", score);
			
			main.SendMessage ("SetSpeedBonus", totalSpeed);
			main.SendMessage ("SetStyleBonus", totalStyle);
			main.SendMessage ("GameDone", true);
		}
		
		ShowCP (curentCP);
	}
	
	void ShowCP (int number) {
		for (int i = 0; i < chechpoints.Count; i ++) {
			if (i == number) {
				chechpoints [number].SetActive (true);
			} else {
				chechpoints [i].SetActive (false);
			}
		}
	}
	
	void Update () {
		if (speed > 40f && drift && Time.timeScale > 0f) { 
			// Points accrue per frame. E.g. slip 3 gives offset 2, and 80 km/h gives speedBonus 1,
			// so 3 points are added every frame.
			tempscore += offset + speedBonus;
			totalStyle += styleBonus;
			totalSpeed += speedBonus;
		}
		
		float realspeed = new Vector2 (Vector3.Dot (Car.rigidbody.velocity, Car.transform.forward), Vector3.Dot (Car.rigidbody.velocity, Car.transform.right)).magnitude;
		// Converts m/s to km/h and rounds; e.g. 20 m/s becomes 72.
		speed = Mathf.Round (realspeed * 3.6f);
	}
	
	void SetScoreText () {
		int newScore = score + tempscore;
		// Text is sent only to active meshes. The bonus mesh is blanked when there are no pending
		// points.
		if (scoreMesh.active == true) {
			scoreMesh.SendMessage ("SetText", "Score: " + newScore);
		}
		if (addscoreMesh.active == true) {
			if (tempscore > 0) {
				addscoreMesh.SendMessage ("SetText", "Score: " + tempscore);
			} else {
				addscoreMesh.SendMessage ("SetText", string.Empty);
			}
		}
	}
}
