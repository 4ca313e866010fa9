/*
 * Caches the object's TextMesh in Awake and Start so SetText can replace its displayed string.
 */
using UnityEngine;

public class setTextToMesh : MonoBehaviour {
	TextMesh text;

	void Start () {
		text = transform.gameObject.GetComponent <TextMesh>();
	}

	void Awake () {
		text = transform.gameObject.GetComponent <TextMesh>();
	}

	public void SetText (string s) {
		text.text = s;
	}
}
