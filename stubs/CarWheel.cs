// Stand-in for CarWheel, the wheel script of a vehicle-physics asset, not its own code: the one call that
// DriftController makes.
using UnityEngine;

public class CarWheel : MonoBehaviour
{
	// The sideways part, in m/s, of its object's Rigidbody velocity.
	public float getSidewaysSlipRatio ()
	{
		return Vector3.Dot (gameObject.rigidbody.velocity, transform.right);
	}
}
