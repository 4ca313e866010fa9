/*
 * Cycles three lamp objects through green, yellow and red by recoloring their materials, advancing
 * one stage each time the countdown runs out.
 */
using UnityEngine;

public class Trafficlight : MonoBehaviour
{
	
	public GameObject RedLight;
	public GameObject YellowLight;
	public GameObject GreenLight;
	
	public int stage=0;
	
	public float time = 10;
	
	/// <summary>
	/// The first change always comes after 10 seconds; later periods use time.
	/// </summary>
	private float myTimer = 10;

	void Start ()
	{
		
		ChangeLight ();
		
		
	}
	
	void Update ()
	{
		if (myTimer > 0) {
			myTimer -= Time.deltaTime;
		} else if (myTimer <= 0) {
			myTimer = time;
			// stage may briefly hold 3; ChangeLight wraps it back to 0.
			stage++;
			ChangeLight ();
		}
		
	}
	
	
	private void ChangeLight ()
	{
		if (stage > 2) {
			stage = 0;
		} 
		
		
		// A lamp is recolored only when all three lights are assigned; & binds tighter than &&, so
		// the null checks are grouped together.
		if (stage == 0 && GreenLight != null & YellowLight != null & RedLight != null) {
			GreenLight.renderer.material.color = Color.green;
			YellowLight.renderer.material.color = Color.black;
			RedLight.renderer.material.color = Color.black;		
		}
		
		if (stage == 1 && GreenLight != null & YellowLight != null & RedLight != null) {
			GreenLight.renderer.material.color = Color.black;
			YellowLight.renderer.material.color = Color.yellow;
			RedLight.renderer.material.color = Color.black;		
		}	
		
		if (stage == 2 && GreenLight != null & YellowLight != null & RedLight != null) {
			GreenLight.renderer.material.color = Color.black;
			YellowLight.renderer.material.color = Color.black;
			RedLight.renderer.material.color = Color.red;		
		}	
	}
}
