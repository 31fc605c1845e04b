/*
 * Holds the player's unlocked level and settings in static fields that Load fills from
 * PlayerPrefs, so Load must run before the getters give saved values. The Music, Sound and Control
 * setters write through to PlayerPrefs; UnlockedLevel is a plain field that this class never
 * saves.
 */
using UnityEngine;

/// <summary>
/// The player's saved progress and settings; Music, Sound and Control are saved as soon as they are set.
/// </summary>
public static class UserData
{
    public static int UnlockedLevel;
    private static int _music;
    private static int _sound;
    private static ControlType _control;

    public static int Music
    {
        get { return _music; }
        set { _music = value; PlayerPrefs.SetInt(GameTools.MusicSaveName, value); }
    }

    public static int Sound
    {
        get { return _sound; }
        set { _sound = value; PlayerPrefs.SetInt(GameTools.SoundSaveName, value); }
    }

    public static ControlType Control
    {
        get { return _control; }
        set { _control = value; PlayerPrefs.SetInt(GameTools.ControlSaveName, (int)value); }
    }

    public static void Load()
    {
        // On first run the defaults are: level 1 unlocked, music and sound 1 (on), and steering
        // control.
        UnlockedLevel = PlayerPrefs.GetInt(GameTools.UnlockedLevelSaveName, 1);
        _music = PlayerPrefs.GetInt(GameTools.MusicSaveName, 1);
        _sound = PlayerPrefs.GetInt(GameTools.SoundSaveName, 1);
        _control = (ControlType)PlayerPrefs.GetInt(GameTools.ControlSaveName, (int)ControlType.SteerControl);
    }
}
