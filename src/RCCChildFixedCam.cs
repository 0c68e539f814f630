using UnityEngine;

public class RCCChildFixedCam : MonoBehaviour {

	/// <summary>
	/// This is hidden in the Inspector, so it is assigned from script.
	/// </summary>
	[HideInInspector]public Transform player;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		transform.LookAt (player);
	}
}
