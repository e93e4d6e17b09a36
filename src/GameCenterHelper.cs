/*
 * Reports scores to leaderboards through Unity's Social API. If no login has succeeded yet, it
 * authenticates first. The leaderboard number chooses which ID receives the score.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;


public class GameCenterHelper: GameServicesHelperInterface{

    public bool loginSuccessful = false;

	public void authenticateUser() {
		
		Social.localUser.Authenticate( delegate(bool success) {
			if (success) {
				loginSuccessful = true;
				Debug.Log ("success");
			}
			else {
				Debug.Log ("unsuccessful");	
			}
		});
	}
	
	private static Action<bool> qc;
	
	public void postScoreOnLeaderBoard(int myScore, int leaderboard) {

        string leaderboardID = "dalecoqui.highscore";
        // Numbers 1 through 4 select their own IDs; any other number keeps the default.
        switch (leaderboard) {
            case 1:
                leaderboardID = "dalecoqui.guavate";
                break;
            case 2:
                leaderboardID = "dalecoqui.camuy";
                break;
            case 3:
                leaderboardID = "dalecoqui.laguancha";
                break;
            case 4:
                leaderboardID = "dalecoqui.elyunque";
                break;
        }


        if (loginSuccessful) {
            Social.ReportScore(myScore, leaderboardID, delegate(bool success) {
                if (success) {
                    Debug.Log("Successfully uploaded");
                }
            });
		} else {
            // When this authentication succeeds, it also sets loginSuccessful, so later calls
            // report the score directly.
            Social.localUser.Authenticate( delegate(bool success) {
                if (success) {
                    loginSuccessful = true;

                    Social.ReportScore(myScore, leaderboardID, delegate(bool successful) {
                    });

                } else {
                    Debug.Log ("unsuccessful");	
                }
            });
		}
	}

    public void showLeaderboard() {
        Social.ShowLeaderboardUI();
    }

	
	
}
