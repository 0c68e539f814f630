/*
 * At scene start, spawns AICarLimit cars, each a random prefab from the collection, at successive
 * start positions, then gives each the waypoint container, first waypoint and race type, turns off
 * its control and has it load waypoints.
 */
using UnityEngine;

public class AICarsSetup : MonoBehaviour {
	
	public Transform[] StartPositions;
	public string RaceType = "";
	public int AICarLimit = 4;
	public AICarsCollection InAvailableAICars;
	private GameObject[] AvailableAICars;
	public GameObject WayPoints;
	public GameObject FirstWaypoint;
	
	// Use this for initialization
	void Start () {
		AvailableAICars = InAvailableAICars.GetComponent<AICarsCollection>().AvailableAICars;
		// StartPositions needs at least AICarLimit entries, or indexing throws.
		for(int n=0;n<AICarLimit;n++)
		{
			// The integer Random.Range excludes its upper bound, so any prefab index is valid and
			// repeats can occur.
			GameObject TempAICar = Instantiate(AvailableAICars[Random.Range(0, AvailableAICars.Length)], 
			                                   StartPositions[n].position, 
			                                   StartPositions[n].rotation) as GameObject;
			
		
			TempAICar.GetComponent<SAICSmartAICar>().waypointContainer = WayPoints;
			TempAICar.GetComponent<SAICSmartAICar>().waypoint = FirstWaypoint.transform;
			TempAICar.GetComponent<SAICSmartAICar>().canControl = false;
			TempAICar.GetComponent<SAICSmartAICar>().RaceType = RaceType;
			TempAICar.GetComponent<SAICSmartAICar>().GetWaypoints();
			
		}	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
