/*
 * Each physics step, pushes the body against its motion, with per-axis drag growing quadratically
 * with speed.
 */
using UnityEngine;

public class AerodynamicResistance : MonoBehaviour {
	public Vector3 coefficients = new Vector3(3, 4, 0.5f);
	
	void FixedUpdate(){
		Vector3 localVelocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		Vector3 localVelocitySquared = new Vector3(Mathf.Abs(localVelocity.x), Mathf.Abs(localVelocity.y), Mathf.Abs(localVelocity.z));
		// v*|v| keeps v's sign, so drag opposes motion: z speed 10 with coefficient 0.5 gives
		// -100.
		Vector3 localDrag = Vector3.Scale(Vector3.Scale (localVelocity, localVelocitySquared), -2 * coefficients);
		GetComponent<Rigidbody>().AddForce (transform.TransformDirection(localDrag));
	}
}
