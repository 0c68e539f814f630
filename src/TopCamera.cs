using UnityEngine;

public class TopCamera : MonoBehaviour {

	public GameObject player;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		 // Each frame the camera sits 40 units along the car's own up axis.
		 transform.position = player.transform.position+player.transform.up*40;
	}

}
