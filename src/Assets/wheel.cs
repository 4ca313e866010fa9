/*
 * Turns an on-screen steering wheel with EasyTouch drags and reports its tilt to the MAIN-tagged
 * object as AnalogRotate each frame. On_Drag turns the wheel by the signed angle between the
 * previous and current touch, measured around the wheel's screen centre. Update springs it back to
 * zero whenever no drag is active, and the drag-end and touch-up handlers clear
 * previousFrameMouseDown to hand control back.
 */
using UnityEngine;

public class wheel : MonoBehaviour
{
	
	public Vector2 previousMousePosition = Vector2.zero;
	public Vector2 currentMousePosition = Vector2.zero;

	Vector3 deltaPosition;
	Ray ray;
	RaycastHit hit;
	public float previousRotationAmount;
	public bool previousFrameMouseDown;
	public Camera guicam;

	Transform iam;
	private float transformRotation;
	/// <summary>
	/// Compared with the quaternion z component, not degrees; for a pure z rotation, z = sin(θ/2),
	/// so 0.9 is about 128 degrees.
	/// </summary>
	private float maxangel=0.9f;
	
	void SendRotate ()
	{
		
		GameObject main = GameObject.FindGameObjectWithTag ("MAIN");
		
		main.SendMessage ("AnalogRotate", transformRotation);
		
		
		
	}
	
	void Update ()
	{
		// The rotation is sent before transformRotation is refreshed, so the value reported lags
		// by one frame.
		SendRotate ();
		
		transformRotation = transform.localRotation.z;
		
		// With no drag active, the wheel eases toward zero by a factor of deltaTime*3 each frame
		// and snaps once |z| is 0.01 or less.
		if (!previousFrameMouseDown) {
			
			if (Mathf.Abs (transformRotation) > 0.01f) {
				
				
				Quaternion current_rotation = Quaternion.Euler (0, 0, 0);
				
				transform.rotation = Quaternion.Slerp (transform.rotation, current_rotation, Time.deltaTime * 3.0f);
			} else {
				
				transform.rotation = Quaternion.Euler (Vector3.zero);
			}
			
		}
		
	}
	
	private string text = "hello";
	private float distance = 5.0f;
	
	
	
	void OnEnable ()
	{
		// Handlers are added on enable; removal runs in both OnDisable and OnDestroy, and removing
		// an absent delegate is harmless in C#.
		EasyTouch.On_Drag += On_Drag;
		EasyTouch.On_DragStart += On_DragStart;
		EasyTouch.On_DragEnd += On_DragEnd;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	
	void OnDisable ()
	{
		UnsubscribeEvent ();
	}
	
	void OnDestroy ()
	{
		UnsubscribeEvent ();
	}
	
	void UnsubscribeEvent ()
	{
		EasyTouch.On_Drag -= On_Drag;
		EasyTouch.On_DragStart -= On_DragStart;
		EasyTouch.On_DragEnd -= On_DragEnd;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}
	
	
	
	void On_DragStart (Gesture gesture)
	{
		
		
	}
	
	void On_Drag (Gesture gesture)
	{
		
		
		var MousePos = gesture.position;
		// The first drag event after a release seeds both positions with the same point, so that
		// frame turns by zero.
		if (!previousFrameMouseDown) {
			previousMousePosition = MousePos;
			currentMousePosition = MousePos;
			previousFrameMouseDown = true;
		} else if (previousFrameMouseDown) {
			previousMousePosition = currentMousePosition;
			currentMousePosition = MousePos;
		}
		
		
		// The wheel centre is projected with guicam so that touch directions are measured in the
		// same screen space.
		Vector3 screenPos = guicam.WorldToScreenPoint (transform.position);
		Vector2 AB = new Vector2 (screenPos.x, screenPos.y);
		
		var directionOne = previousMousePosition - AB;
		var directionTwo = currentMousePosition - AB;
		
		
		// Exactly opposite directions are skipped because the angle helper cannot give them a
		// sign.
		if (directionOne != -directionTwo) {
			if (previousFrameMouseDown) {
			
				float angleDiffA = ReturnSignedAngleBetweenVectors (directionOne, directionTwo);
				
				
				
				float rot_speed = 0.5f;
				
				
				
				// Inside the limit any turn is applied. Past it, a turn is applied only against
				// the last recorded direction, so a wheel held at the limit can be turned back but
				// not further.
				if (Mathf.Abs (transformRotation) < maxangel) {
				
					
					transform.RotateAroundLocal (Vector3.forward, angleDiffA * rot_speed * Time.deltaTime);
					
					
					if (angleDiffA != 0) {
						previousRotationAmount = angleDiffA;
					}
				} else if (previousRotationAmount < 0 & angleDiffA > 0) {
					transform.RotateAroundLocal (Vector3.forward, angleDiffA * rot_speed * Time.deltaTime);
				} else if (previousRotationAmount > 0 & angleDiffA < 0) {
					transform.RotateAroundLocal (Vector3.forward, angleDiffA * rot_speed * Time.deltaTime);
				}
				
			}
		}
		
	}
	
	void On_DragEnd (Gesture gesture)
	{
		
		previousFrameMouseDown = false;
		
	}
	
	void On_TouchUp (Gesture gesture)
	{
		
		previousFrameMouseDown = false;
	}
	/// <summary>
	/// Returns the angle in degrees, signed by which side of a b falls. For a=(1,0) and b=(0,1),
	/// cross(a, forward) is (0,-1,0), the dot is -1, and the result is +90, so counterclockwise is
	/// positive.
	/// </summary>
	float ReturnSignedAngleBetweenVectors (Vector2 vectorA, Vector2 vectorB)
	{
		Vector3 a;
		Vector3 b;
		
		a = new Vector3 (vectorA.x, vectorA.y, 0);
		b = new Vector3 (vectorB.x, vectorB.y, 0);
		
		if (a == b) {
			return 0;
		}
		
		var c = Vector3.Cross (a, Vector3.forward);
		var dot = Vector3.Dot (c, b);
		
		
		if (dot > 0) {
			return -Vector3.Angle (a, b);
		} else if (dot < 0) {
			return Vector3.Angle (a, b);
		} else {
			throw new System.InvalidOperationException ("the vectors are opposite");
		}
		
		
		
		
	}
	
	
	void OnGUI ()
	{
		
	}
	
	
	
}
