using UnityEngine;

/// <summary>
/// Garage camera: while Enabled, a sideways drag turns it around the shown car at the same
/// distance, always looking at it.
/// </summary>
public class OrbitCamera : MonoBehaviour {

	public bool Enabled = true;
	public GameObject SelectedCar;
	public float xSpeed = 0.3f; //Degrees per pixel dragged

	void LateUpdate () {
		// The car is replaced whenever the player browses, so it is looked up again by name.
		if (!SelectedCar) {
			SelectedCar = GameObject.Find ("SelectedCar");
		}
		if (Enabled && SelectedCar) {
			foreach (Touch touch in Input.touches) {
				if (touch.phase == TouchPhase.Moved) {
					Vector3 offset = transform.position - SelectedCar.transform.position;
					SetCamPosition (Quaternion.AngleAxis (touch.deltaPosition.x * xSpeed, Vector3.up) * offset);
				}
			}
		}
	}

	//Place the camera at offset from the car, looking at it
	public void SetCamPosition (Vector3 offset) {
		if (!SelectedCar) {
			SelectedCar = GameObject.Find ("SelectedCar");
		}
		transform.position = SelectedCar.transform.position + offset;
		transform.LookAt (SelectedCar.transform);
	}
}
