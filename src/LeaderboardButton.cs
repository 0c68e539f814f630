using UnityEngine;
using UnionAssets.FLE;

public class LeaderboardButton : MonoBehaviour {

	public LeaderboardButton () {

	}

	public void Leaderboards() {
		GooglePlayManager.instance.ShowLeaderBoardsUI();
	}

}
