// Stand-in for the AI car plug-in: while canControl it drives its body straight at the current waypoint
// at topSpeed (m/s), facing it, taking the next one within reachDistance and stopping after the last;
// it keeps its height (no gravity, no wheels). While canControl is false it stands.
using System.Collections.Generic;
using UnityEngine;

public class SAICSmartAICar : MonoBehaviour {
	public GameObject waypointContainer;
	public Transform waypoint;
	public bool canControl;
	public string RaceType = "";
	public float topSpeed = 30f;
	public float reachDistance = 4f;
	public List<Transform> waypoints = new List<Transform>();
	int current;

	void Start() {
		if (waypointContainer) GetWaypoints();
	}

	// The container's children in order; driving starts at `waypoint` if it is one of them.
	public void GetWaypoints() {
		waypoints.Clear();
		Transform c = waypointContainer.transform;
		for (int i = 0; i < c.childCount; i++) waypoints.Add(c.GetChild(i));
		current = System.Math.Max(0, waypoints.IndexOf(waypoint));
		waypoint = current < waypoints.Count ? waypoints[current] : null;
	}

	void FixedUpdate() {
		Vector3 v = new Vector3(0, 0, 0);
		if (canControl && waypoint) {
			Vector3 p = transform.position, t = waypoint.position;
			float dx = t.x - p.x, dz = t.z - p.z, d = (float)System.Math.Sqrt(dx * dx + dz * dz);
			if (d < reachDistance) {
				current++;
				waypoint = current < waypoints.Count ? waypoints[current] : null;
			} else {
				transform.rotation = Quaternion.Euler(0, (float)(System.Math.Atan2(dx, dz) * 180 / System.Math.PI), 0);
				v = new Vector3(dx / d * topSpeed, 0, dz / d * topSpeed);
			}
		}
		Rigidbody body = GetComponent<Rigidbody>();
		if (body) {
			body.useGravity = false;
			body.velocity = v;
			body.angularVelocity = new Vector3(0, 0, 0);
		} else {
			transform.position = transform.position + v * Time.fixedDeltaTime;
		}
	}
}
