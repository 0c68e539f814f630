using UnityEngine;

public class Trigger : MonoBehaviour {

	void OnTriggerEnter ( Collider other ){
		// Only an object named FinishTrigger reacts. The player's car entering stores its
		// position, then ends the race.
		if(this.name=="FinishTrigger" && other.transform.root.tag=="Player")
		{
				GameObject sceneObjects = GameObject.Find("Scene Objects");
				StartLevel startlevel = sceneObjects.GetComponent<StartLevel>();
				Area730.PositionSystem.RoadPositionSystem player = FindObjectOfType<Area730.PositionSystem.RoadPositionSystem>();
				startlevel.Position = player.GetPlayerPosition();
				startlevel.GameOver();
			
		}
	}
}
