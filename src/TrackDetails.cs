/*
 * Keeps one instance holding the track list alive across scene loads; later duplicates destroy
 * themselves.
 */
using UnityEngine;

public class TrackDetails : MonoBehaviour {

	public static TrackDetails i;
	public AvailableTracks[] Tracks;

	void Awake() {

		if (!i) {
			i = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}

	}


}
