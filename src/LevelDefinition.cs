/// <summary>
/// Fixed setup for a level: id, display name, coin target, coin object name.
/// </summary>
public class LevelDefinition
{
    public int id;
    public string name;
    public int coinsTotal;
    public string coinsName;
}
