/*
 * Moves and turns its own object to copy the position and rotation of one of two stored views.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public GameObject topView;
	public GameObject threedView;

	void SetTopCam () {
		SetView (topView);
	}

	void SetThreedCam () {
		SetView (threedView);
	}

	void SetView (GameObject view) {
		transform.position = view.transform.position;
		transform.rotation = view.transform.rotation;
	}
}
