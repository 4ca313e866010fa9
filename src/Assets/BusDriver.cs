using UnityEngine;

// On MAIN: drives the bus (MainBus) through its Rigidbody. The wheel steers it; a brake or open doors hold it.
public class BusDriver : MonoBehaviour
{
	
	public float turnSpeed = 60.0f;
	private GameObject bus;
	private float rotation = 0;
	private bool brake = false;
	private bool doorsClosed = true;
	
	void Start ()
	{
		bus = GameObject.FindGameObjectWithTag ("MainBus");
	}
	
	void Update ()
	{
		
		if (brake || !doorsClosed) {
			bus.rigidbody.velocity = Vector3.zero;
		} else if (bus.rigidbody.velocity != Vector3.zero) {
			Quaternion turn = Quaternion.Euler (0, -rotation * turnSpeed * Time.deltaTime, 0);
			bus.transform.rotation = turn * bus.transform.rotation;
			bus.rigidbody.velocity = turn * bus.rigidbody.velocity;
		}
	}
	
	public void AnalogRotate (float rotation)
	{
		this.rotation = rotation;
	}
	
	public void forceBrake (bool brake)
	{
		this.brake = brake;
	}
	
	public void closedDoors (bool closed)
	{
		doorsClosed = closed;
	}
}
