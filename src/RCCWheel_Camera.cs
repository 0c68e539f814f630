using UnityEngine;


/// <summary>
/// Start and Update are both empty, so this has no behaviour.
/// </summary>
public class RCCWheel_Camera : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
