/*
 * Opens the Google Play leaderboards screen from a UI button.
 */
using UnityEngine;
using UnionAssets.FLE;

public class LeaderboardButton : MonoBehaviour {

	public void Leaderboards() {
		GooglePlayManager.instance.ShowLeaderBoardsUI();
	}

}
