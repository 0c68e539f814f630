using UnityEngine;


public class RCCReset_Scene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyUp fires once per release, so holding R reloads only once.
		if (Input.GetKeyUp(KeyCode.R)){
			Application.LoadLevel(Application.loadedLevel);
		}

	}

}
