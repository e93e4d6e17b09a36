/// <summary>
/// Sign-in and leaderboards of the device's game service: Game Center on iPhone, Play Games on
/// Android.
/// </summary>
public interface GameServicesHelperInterface
{
    void authenticateUser();

    /// <summary>
    /// leaderboard is the zero-based level.
    /// </summary>
    void postScoreOnLeaderBoard(int score, int leaderboard);

    void showLeaderboard();
}
