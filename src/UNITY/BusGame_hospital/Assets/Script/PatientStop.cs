/*
 * Holds the patient object a doctor is sent to collect at this stop.
 */
using UnityEngine;

public class PatientStop : MonoBehaviour {
	public GameObject patient;
}
