/*
 * Shows message centred near the top of the screen until myTimer counts down from 5 seconds, then
 * hides it for good.
 */
using UnityEngine;

public class hardday : MonoBehaviour
{
	
	public string message;
	private GUIStyle style = new GUIStyle();
	public float myTimer = 5.0f;
	private bool showmessage = true;
    
        void Start ()
	{
		
		style.fontSize = 24;
		style.normal.textColor = Color.white;
		
	}
	
	void Update ()
	{
		if (myTimer > 0.0f) {
			myTimer -= Time.deltaTime;
		} else if (myTimer <= 0.0f) {
			showmessage = false;
			
		}
	}
	
	void OnGUI ()
	{
	
		if (showmessage) {
			GUI.Label (new Rect (Screen.width / 2 - 100, 100, 200, 20), message, style);
		}
	}
}
