using UnityEngine;

public class Trigger : MonoBehaviour {

	public Trigger ()
	{

	}

	void OnTriggerEnter ( Collider other ){
		// Only an object named FinishTrigger reacts. Any collider entering stores the player's
		// position, then ends the race.
		if(this.name=="FinishTrigger")
		{
				GameObject sceneObjects = GameObject.Find("Scene Objects");
				StartLevel startlevel = sceneObjects.GetComponent<StartLevel>();
				Area730.PositionSystem.RoadPositionSystem player = FindObjectOfType<Area730.PositionSystem.RoadPositionSystem>();
				startlevel.Position = player.GetPlayerPosition();
				startlevel.GameOver();
			
		}
	}
}
