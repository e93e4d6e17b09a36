using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

/// <summary>
///     This class helps in managing the game services
///     It communicates with Google Play Games and handles the leaderboards
/// </summary>
public class GooglePlayGameServicesHelper : GameServicesHelperInterface
{
    /// <summary>
    /// Initialises and activates Play Games as the platform on construction. Build it once, before
    /// any other call.
    /// </summary>
    public GooglePlayGameServicesHelper()
    {
        // create client configuration
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                                                    .Build();

        // enable debugging output (recommended)
        PlayGamesPlatform.DebugLogEnabled = true;

        // initialize and activate the platform
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

    }
    /// <summary>
    /// Authenticates the user using Google Play Games services
    /// </summary>
    public void authenticateUser()
    {
        // With silent set to false the sign-in UI may appear. The result is ignored, so each call
        // checks authentication itself.
        PlayGamesPlatform.Instance.Authenticate((success) =>
        {
        }, false);
    }

    /// <summary>
    /// Posts the score on leader board.
    /// </summary>
    /// <param name="myScore">My score.</param>
    /// <param name="leaderboard">Leader board index.</param>
    public void postScoreOnLeaderBoard(int myScore, int leaderboard)
    {
        // While signed out, scores are dropped, not queued.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            string leaderboardId = string.Empty;
            // leaderboard is the zero-based level index. Values outside 0 to 3 leave the ID empty.
            switch (leaderboard)
            {
                case 0 :
                    leaderboardId = "YOUR_LEADERBOARD_ID_1";
                 break;
                case 1 :
                    leaderboardId = "YOUR_LEADERBOARD_ID_2";
                break;
                case 2:
                    leaderboardId = "YOUR_LEADERBOARD_ID_3";
                break;
                case 3 :
                    leaderboardId = "YOUR_LEADERBOARD_ID_4";
                break;
            }
            PlayGamesPlatform.Instance.ReportScore(myScore, leaderboardId, (success) =>
                {
                    Debug.Log("Dale Coqui Leaderboard update success: " + success);
                });
        }else
        {
            //not logged in
        }
    }

    /// <summary>
    /// Shows the leaderboard UI
    /// 
    /// sequence
    /// 1) if the user is authenticated, show the leaderboard
    /// 2) otherwise authenticate the user and show the leaderboard on success
    /// </summary>
    public void showLeaderboard()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }else
        {
            Debug.Log("Cannot show leaderboard: not authenticated");
            // Retries only after sign-in succeeds, so a failed sign-in ends here without looping.
            PlayGamesPlatform.Instance.Authenticate((success) =>
            {
                if (success) showLeaderboard();
            }, false);
        }
    }
}
