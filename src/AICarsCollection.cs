/*
 * Holds the car prefabs that AICarsSetup picks from when spawning opponents.
 */
using UnityEngine;

public class AICarsCollection : MonoBehaviour {

	public GameObject[] AvailableAICars;
	
}
