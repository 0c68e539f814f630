/*
 * Holds the RPM, speed, gear and visibility flag that the car controller writes.
 */
using UnityEngine;

public class RCCDashboardInputs : MonoBehaviour {

	public float RPM;
	public float KMH;
	public float Gear;
	public bool HideDash;

}
