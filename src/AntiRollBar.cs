/*
 * Each physics step, sets opposite suspension force inputs on two wheels in proportion to their
 * compression difference.
 */
using UnityEngine;

public class AntiRollBar : MonoBehaviour {

	public Wheel wheel1;
	public Wheel wheel2;
	public float coefficient = 10000.0f;

	void FixedUpdate () {
		float force = (wheel1.compression - wheel2.compression) * coefficient;
		wheel1.suspensionForceInput = force;
		wheel2.suspensionForceInput = -force;
	}
}
