// Stand-in for the Unity Ads helper script: no ad network here, the ad shown is a log line.
using UnityEngine;

public class UnityAdsHelper : MonoBehaviour {
	public void ShowAd() { Debug.Log("Unity Ads: ad shown"); }
}
