using UnityEngine;

/// <summary>
/// Music and sound, both on until switched off; kept in PlayerPrefs.
/// </summary>
public class GlobalSettings
{
    public bool music;
    public bool sound;

    public GlobalSettings()
    {
        music = PlayerPrefs.GetInt("music", 1) == 1;
        sound = PlayerPrefs.GetInt("sound", 1) == 1;
    }

    public void save()
    {
        PlayerPrefs.SetInt("music", music ? 1 : 0);
        PlayerPrefs.SetInt("sound", sound ? 1 : 0);
        PlayerPrefs.Save();
    }
}
