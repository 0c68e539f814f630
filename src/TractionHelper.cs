using UnityEngine;

public class TractionHelper : MonoBehaviour {

	// Share of the yaw rate taken away each second per unit of grip: 0.5 at grip 3 damps 1.5 per second.
	public float compensationFactor = 0.5f;
	private float grip;
	private Rigidbody rigid;

	void Start () {
		rigid = GetComponent<Rigidbody>();
		UpdateGrip();
	}

	/// <summary>
	/// Takes the mean grip of the car's wheels again; call it after changing their grip.
	/// </summary>
	public void UpdateGrip () {
		Wheel[] wheels = GetComponent<CarController>().wheels;
		grip = 0;
		foreach (Wheel wheel in wheels) {
			grip += wheel.grip / wheels.Length;
		}
	}

	void FixedUpdate () {
		Vector3 up = transform.up;
		float spin = Vector3.Dot(rigid.angularVelocity, up);
		rigid.AddTorque(-up * spin * rigid.inertiaTensor.y * compensationFactor * grip);
	}
}
