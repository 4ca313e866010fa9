/*
 * Measures, each LateUpdate, how far the bus is from the first stop in the list and keeps the
 * largest distance seen since the last stop was cleared. The ratio is turned into a pixel offset
 * for an icon drawn on an OnGUI bar. BusStopDone resets that maximum and removes and destroys the
 * stop, so the next frame measures to the next one.
 */
using UnityEngine;
using System.Collections.Generic;

public class Progress : MonoBehaviour
{
	
	
	
	public List<GameObject> busstops = new List<GameObject> ();
	public float barWidth = 500;
	
	
	private GameObject bus;
	
	public float barHeight = 25;
	private string text;
	public float MaxDistanse;
	private float dist;
	
	public float progress;
	public Texture progIcon;
	
	// Use this for initialization
	void Start ()
	{
		
		bus = GameObject.FindGameObjectWithTag ("MainBus");
	}
	
	
	void LateUpdate ()
	{
		dist = Vector3.Distance (busstops [0].transform.position, bus.transform.position);
		
		if (MaxDistanse < dist) {
			// Keeping the maximum holds the ratio at or below 1.
			MaxDistanse = dist;
		}
		
		CalcProgress ();
	}
	
	
	private void CalcProgress ()
	{
		// For example, 50 of 200 units gives 25 percent, or 125 px on a 500 px bar, so the icon
		// slides toward the left "Stop" label as the bus nears the stop.
		float percent = dist / MaxDistanse * 100;
	
		progress = percent / 100 * barWidth;
	}
	
	public void BusStopDone (GameObject go)
	{
		
		MaxDistanse = 0;
		busstops.Remove (go);
		Destroy (go);	
	
		
	}
	
	void OnGUI ()
	{
		GUI.BeginGroup (new Rect (Screen.width / 2 - 100, 40, barWidth, barHeight * 2));
		GUI.Box (new Rect (0, 0, barWidth, barHeight), string.Empty);
		GUI.Label (new Rect (progress, 0, progIcon.width, progIcon.height), progIcon);
		GUI.Label (new Rect (progIcon.width / 2, 25, 50, barHeight), "Stop");
		GUI.Label (new Rect (barWidth - 30, 25, 100, barHeight), "You");
		GUI.EndGroup ();
		
	}
	
}
