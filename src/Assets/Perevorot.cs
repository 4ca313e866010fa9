/*
 * Ends the game as a loss when a short forward ray from this object hits something tagged Ground,
 * by sending CancelGame(false) to the object tagged MAIN.
 */
using UnityEngine;

public class Perevorot : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		CheckCollision ();	
	}
	
	
	void GameOver ()
	{
		GameObject main = GameObject.FindGameObjectWithTag ("MAIN");
		main.SendMessage ("CancelGame", false);
		
	}
	
	
	
	
	public void CheckCollision ()
	{
		RaycastHit hit;
		// The ray follows the object's own forward axis and reaches one unit.
		Vector3 fwd = transform.TransformDirection (Vector3.forward);
		if (Physics.Raycast (transform.position, fwd, out hit, 1f)) {
			if (hit.collider.tag == "Ground") {
				
				GameOver ();
			}
			
		}
		
	}
}
