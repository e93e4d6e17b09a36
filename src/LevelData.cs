/// <summary>
/// Saved progress for one level: 0-based index, best score, coins, cleared flag.
/// </summary>
public class LevelData
{
    public int level;
    public int score;
    public int coins;
    public bool cleared;
}
