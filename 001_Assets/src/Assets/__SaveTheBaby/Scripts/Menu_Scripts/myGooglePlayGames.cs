/*
 * Activates Play Games, signs the player in and reports progress through signInStatus, which
 * signInPanel polls each frame. After a successful sign-in it checks the account id against the
 * one stored under a PlayerPrefs key, recording it on first use. In the mainMenu scene it also
 * uploads the times flagged in the gameManager update strings, then opens the leaderboard UI.
 * PostAllTime counts pending score reports and clears both update strings only after every report
 * has answered with success. GetLeaderBoardId maps a level and mode to a leaderboard id through
 * gameManager.GetStringID.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class myGooglePlayGames : MonoBehaviour {

	public signInPanel signInPanelScript;
	public leaderBoardSelect leaderBoardSelectScript;
	public wanningMessagePanel wanningMessagePanelScript;
	public gameManager gameManagerScript;
	public infoMenu infoMenuScript;

	[HideInInspector]
	public bool userIsSignedIn;
	/// <summary>
	/// signInStatus is 0 while authentication is pending, 1 on success, 2 on failure and 3 when the
	/// current id does not match the stored one.
	/// </summary>
	[HideInInspector]
	public int signInStatus;
	
	void Start() {
		// Makes Play Games the active Social platform, so Social.localUser and Social.ReportScore
		// below go to it.
		PlayGamesPlatform.Activate();
	}

	public void SignInToGoogleGames(timePanel timePanelScript, int levelToShow) {
		// Reset before the asynchronous Authenticate call, so a poller sees "pending" until the
		// callback sets 1, 2 or 3.
		signInStatus = 0;

		Social.localUser.Authenticate((bool success) => {
			if (success) {
				Debug.Log("signin success");
				userIsSignedIn = true;
				signInStatus = 1;

				bool	canPostTime = false;
				// On the first successful sign-in the id is stored through EncodeString and
				// posting is allowed. Later sign-ins allow posting only if GetStringID of the
				// stored value equals the current id.
				if (PlayerPrefs.HasKey("vtfsje")) {
					if (Social.localUser.id == gameManagerScript.GetStringID(PlayerPrefs.GetString("vtfsje"))) {
						canPostTime = true;
					}
				} else {
					PlayerPrefs.SetString("vtfsje", gameManagerScript.EncodeString(Social.localUser.id));
					canPostTime = true;
					PlayerPrefs.Save();
				}

				// On a mismatch nothing is posted and no leaderboard is shown, so signInPanel
				// raises the "user has changed" warning.
				if (!canPostTime) {
					signInStatus = 3;
				} else {
					// Times are uploaded only in the mainMenu scene and only when either update
					// string contains a '1'. The leaderboard is shown in every scene.
					switch (Application.loadedLevelName) {
					case "mainMenu":
						if (gameManagerScript.saveTheBabyUpdate.Contains("1") || gameManagerScript.endlessRunnerUpdate.Contains("1")) {
							PostAllTime();
						}
						break;
					}

					// levelToShow 0 opens the total leaderboard and 1 to 18 open a single level.
					PlayGamesPlatform.Instance.ShowLeaderboardUI(GetLeaderBoardId(levelToShow, timePanelScript.isForEndlessRunner));
				}

			} else {
				signInStatus = 2;
				Debug.Log("fail sign in");
				userIsSignedIn = false;
			}
		});
	}

	/// <summary>
	/// Walks levels 1 to maxLevel in order, first for level complete times and then for endless
	/// longest times. It reports each level whose update character is '1', then reports the sum of
	/// all levels as the total once the last level is reached.
	/// </summary>
	void PostAllTime() {
		bool postScoreSucessful = true;
		// the update markers are cleared once every post is answered, each a success
		int postsUnanswered = 1;
		// The counter starts at 1 for the call at the end of this method, so it cannot reach 0
		// while reports are still being issued. Example: two reports raise it to 3, their two
		// callbacks bring it to 1, and the final call brings it to 0. If no report is issued, that
		// final call alone clears the strings.
		System.Action postAnswered = () => {
			postsUnanswered--;
			if (postsUnanswered == 0 && postScoreSucessful) {
				// The reset strings have 19 characters, enough for the Substring(i, 1) reads up to
				// level 18.
				gameManagerScript.saveTheBabyUpdate = "0000000000000000000";
				PlayerPrefs.SetString("saveTheBabyUpdate", gameManagerScript.saveTheBabyUpdate);

				gameManagerScript.endlessRunnerUpdate = "0000000000000000000";
				PlayerPrefs.SetString("endlessRunnerUpdate", gameManagerScript.endlessRunnerUpdate);

				PlayerPrefs.Save();
			}
		};
		bool canPost = false;
		// score starts at 13 and has 13 subtracted when posted, so the total equals the plain sum.
		// Example: times 20 and 30 give a score of 63, and 50 is posted.
		int score = 13;

		// post all save the baby complete time
		int maxLevel = 6;
		if (gameManagerScript.isProVersion == true) {
			maxLevel = 18;
		}
		for (int i = 1; i <= maxLevel; i++) {
			int levelCompleteTime = gameManagerScript.GetLevelCompleteTime(i);

			// A level with no time (0 or less), or hasSpecial being set, stops the walk, so later
			// levels are not posted even when flagged.
			if (levelCompleteTime > 0) {
				if (!gameManagerScript.hasSpecial) {
					score = score + levelCompleteTime;
					// The update string must be longer than maxLevel, or Substring throws.
					if (gameManagerScript.saveTheBabyUpdate.Substring(i, 1) == "1") {
						canPost = true;
						postsUnanswered++;
						Social.ReportScore(levelCompleteTime, GetLeaderBoardId(i, false), 
							(bool success) => {
								if (success == true) {
								} else {
									// Any failed report keeps both update strings unchanged, so
									// the flagged times are posted again on a later main-menu
									// sign-in.
									postScoreSucessful = false;
								}
								postAnswered();
							});
					}

					// The total is posted only when every level from 1 to maxLevel has a time and
					// at least one level was flagged.
					if (i == maxLevel && canPost && gameManagerScript.levelCompleteTime[maxLevel] != 0 && !gameManagerScript.hasSpecial) {
						postsUnanswered++;
						Social.ReportScore(score - 13, GetLeaderBoardId(0, false), 
							(bool success) => {
								if (success == true) {
								} else {
									postScoreSucessful = false;
								}
								postAnswered();
							});
					}
				} else {
					break;
				}
			} else {
				break;
			}
		}

		// post all endless runner score
		canPost = false;
		score = 13;
		// Same walk for endless runner longest times, using endlessRunnerUpdate and the endless
		// leaderboards. Here the total also needs the last level's complete time to be non-zero.
		for (int i = 1; i <= maxLevel; i++) {
			int longestTime = gameManagerScript.GetLevelLongestTime(i);

			if (longestTime > 0) {
				if (!gameManagerScript.hasSpecial) {
					score = score + longestTime;
					
					if (gameManagerScript.endlessRunnerUpdate.Substring(i, 1) == "1") {
						canPost = true;
						postsUnanswered++;
						Social.ReportScore(longestTime, GetLeaderBoardId(i, true), 
							(bool success) => {
								if (success == true) {
								} else {
									postScoreSucessful = false;
								}
								postAnswered();
							});
					}

					if (i == maxLevel && canPost && !gameManagerScript.hasSpecial && gameManagerScript.GetLevelCompleteTime(maxLevel) != 0) {
						postsUnanswered++;
						Social.ReportScore(score - 13, GetLeaderBoardId(0, true), 
							(bool success) => {
								if (success == true) {
								} else {
									postScoreSucessful = false;
								}
								postAnswered();
							});
					}
				} else {
					break;
				}
			} else {
				break;
			}
		}

		// Releases the initial count of 1.
		postAnswered();
	}

	/// <summary>
	/// Level 0 selects the total leaderboard and 1 to 18 select single levels, with a separate
	/// table per mode. Any other level returns null.
	/// </summary>
	string GetLeaderBoardId(int theLevel, bool isEndlessRunner) {
		string theLeaderBoardId = null;

		if (!isEndlessRunner) {
			switch(theLevel) {
			case 0: // total score
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgBQIAEM0tC09");
				break;
			case 1:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgCQIAEM0tC04");
				break;
			case 2:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgCQIAEM0tC51");
				break;
			case 3:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgCQIAEM0tC35");
				break;
			case 4:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgCQIAEM0tC78");
				break;
			case 5:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgDQIAEM0tC26");
				break;
			case 6:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgDQIAEM0tC92");
				break;
			case 7:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgDQIAEM0tC47");
				break;
			case 8:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgDQIAEM0tC32");
				break;
			case 9:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgEQIAEM0tC39");
				break;
			case 10:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgEQIAEM0tC55");
				break;
			case 11:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgEQIAEM0tC77");
				break;
			case 12:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgEQIAEM0tC43");
				break;
			case 13:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgFQIAEM0tC81");
				break;
			case 14:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgFQIAEM0tC10");
				break;
			case 15:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgFQIAEM0tC24");
				break;
			case 16:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgFQIAEM0tC74");
				break;
			case 17:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgGQIAEM0tC24");
				break;
			case 18:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgGQIAEM0tC51");
				break;
			}
		} else {
			switch(theLevel) {
			case 0: // total score
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgBQIAEM0tC53");
				break;
			case 1:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgGQIAEM0tC19");
				break;
			case 2:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgGQIAEM0tC47");
				break;
			case 3:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgHQIAEM0tC37");
				break;
			case 4:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgHQIAEM0tC88");
				break;
			case 5:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgHQIAEM0tC70");
				break;
			case 6:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgHQIAEM0tC26");
				break;
			case 7:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgIQIAEM0tC79");
				break;
			case 8:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgIQIAEM0tC07");
				break;
			case 9:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgIQIAEM0tC67");
				break;
			case 10:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgIQIAEM0tC89");
				break;
			case 11:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgJQIAEM0tC79");
				break;
			case 12:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgJQIAEM0tC79");
				break;
			case 13:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgJQIAEM0tC94");
				break;
			case 14:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgJQIAEM0tC86");
				break;
			case 15:
				theLeaderBoardId = gameManagerScript.GetStringID("AjEro4IkgKQIAEM0tC22");
				break;
			case 16:
				theLeaderBoardId = gameManagerScript.GetStringID("QjEro4IkgKQIAEM0tC48");
				break;
			case 17:
				theLeaderBoardId = gameManagerScript.GetStringID("gjEro4IkgKQIAEM0tC15");
				break;
			case 18:
				theLeaderBoardId = gameManagerScript.GetStringID("wjEro4IkgKQIAEM0tC86");
				break;
			}
		}

		return theLeaderBoardId;
	}
}
