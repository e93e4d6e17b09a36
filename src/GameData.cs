using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The saved game: a record per level played, the unlock-all switch and whether ads show. Kept as XML
/// under Application.persistentDataPath.
/// </summary>
public class GameData
{
    public List<LevelData> _levels = new List<LevelData>();
    public bool _allUnlocked = false;
    public bool _showAds = true;

    private static string path
    {
        get { return Path.Combine(Application.persistentDataPath, "gamedata.xml"); }
    }

    /// <summary>
    /// The saved game, or a new one when none was saved.
    /// </summary>
    public static GameData loadGameData()
    {
        if (!File.Exists(path))
        {
            return new GameData();
        }
        using (FileStream file = File.OpenRead(path))
        {
            return (GameData)new XmlSerializer(typeof(GameData)).Deserialize(file);
        }
    }

    public void save()
    {
        using (FileStream file = File.Create(path))
        {
            new XmlSerializer(typeof(GameData)).Serialize(file, this);
        }
    }

    /// <summary>
    /// The record of the zero-based level, or null when it was never played.
    /// </summary>
    public LevelData getLevel(int level)
    {
        return _levels.Find(l => l.level == level);
    }

    public void addLevel(LevelData level)
    {
        _levels.Add(level);
    }

    /// <summary>
    /// Level 1 is always open; level n opens once level n-1's record is cleared.
    /// </summary>
    public bool isLevelUnlocked(int level)
    {
        LevelData previous = getLevel(level - 2);
        return level == 1 || _allUnlocked || (previous != null && previous.cleared);
    }

    public void unlockAll()
    {
        _allUnlocked = true;
        save();
    }
}
