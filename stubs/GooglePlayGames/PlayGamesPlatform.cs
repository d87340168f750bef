// Stands in for the Google Play Games plugin for Unity (GooglePlayGames.PlayGamesPlatform); sign-in and scores live in the engine's Social stand-in, this records the leaderboard asked for.
using UnityEngine;

namespace GooglePlayGames {
	public class PlayGamesPlatform {
		static PlayGamesPlatform instance;

		// the id of the last leaderboard the game asked to show, null if none yet
		public static string lastLeaderboardShown;

		public static PlayGamesPlatform Instance {
			get {
				if (instance == null) {
					instance = new PlayGamesPlatform();
				}
				return instance;
			}
		}

		public static PlayGamesPlatform Activate() {
			return Instance;
		}

		public void ShowLeaderboardUI(string lbId) {
			lastLeaderboardShown = lbId;
			Debug.Log("leaderboard shown: " + lbId);
		}
	}
}
