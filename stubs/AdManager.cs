// Stand-in for the ads and Play Games services: logs what it would show; the reward video is
// reported watched to its end.
using System;
using UnityEngine;

public class AdManager : MonoBehaviour {
	public static AdManager instance;

	public enum PageType { Menu, LC, LF }

	void Start () {
		instance = this;
	}

	public void RunActions (PageType page, int level, int score) => Debug.Log ("Ad for page " + page + ", level " + level);
	public void ShowAchievements () => Debug.Log ("Play Games achievements");
	public void ShowLeaderBoards () => Debug.Log ("Play Games leaderboards");
	public void ShowMoreGames () => Debug.Log ("More games page");

	public void ShowRewardVideoWithCallback (Action<bool> callback) {
		Debug.Log ("Reward video watched");
		callback (true);
	}
}
