/*
 * Holds static game-wide state and helpers shared by other scripts. These include PlayerPrefs key
 * names, mode texts, the level list with the current level and pause flag, and one analytics
 * counter per level. It also has a field-of-view tween and speed conversions. Other scripts read
 * and write these statics directly, so the values outlive scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameTools : MonoBehaviour
{

    public static int[] CarUnlockLevels = { 4, 6, 8, 10, 12, 14};

    /// <summary>
    /// These strings are PlayerPrefs keys; changing one leaves values saved under the old key
    /// unread.
    /// </summary>
    public static string UnlockedLevelSaveName = "UnlockedLevel";
    public static string SoundSaveName = "GameSound";
    public static string MusicSaveName = "GameMusic";
    public static string ControlSaveName = "Control";
    public static string CarSaveName = "mashnamushna";
    public static string TouchTutorialShown = "tutcuc";
    public static string TiltTutorialShown = "lfaksnflkse";
    public static string ViewCarIndex = "saasafshbkeuyg";
    public static string CheckFirstTimeSaveName = "druwosj";
    public static string TimeTrialMessage = "In Countdown Mode You must reach the target in given time.";
    public static string KnockdownMessage = "In Knockdown Mode You must hit target cars in given time.";
    public static string DriftModeMessage = "In Drif Mode You must reach the target Drift points in given time.";
    public static string ClassicMessage = "In Classic Mode You must reach the Finish Line First.";
    public static List<Level> Levels;
    public static Level CurrentLevel;
	public static bool Paused;

    /// <summary>
    /// Keys 1 to 20 match level numbers; looking up a number outside this range throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, LevelForAnalytics> LevelsForAnalytics = new Dictionary<int, LevelForAnalytics>
    {
        {1, new LevelForAnalytics(1)},
        {2, new LevelForAnalytics(2)},
        {3, new LevelForAnalytics(3)},
        {4, new LevelForAnalytics(4)},
        {5, new LevelForAnalytics(5)},
        {6, new LevelForAnalytics(6)},
        {7, new LevelForAnalytics(7)},
        {8, new LevelForAnalytics(8)},
        {9, new LevelForAnalytics(9)},
        {10, new LevelForAnalytics(10)},
        {11, new LevelForAnalytics(11)},
        {12, new LevelForAnalytics(12)},
        {13, new LevelForAnalytics(13)},
        {14, new LevelForAnalytics(14)},
        {15, new LevelForAnalytics(15)},
        {16, new LevelForAnalytics(16)},
        {17, new LevelForAnalytics(17)},
        {18, new LevelForAnalytics(18)},
        {19, new LevelForAnalytics(19)},
        {20, new LevelForAnalytics(20)},
    };

    /// <summary>
    /// Call this before any counter is incremented, or counting starts from 0 and overwrites the
    /// stored totals.
    /// </summary>
    public static void LoadAnalyticsLevels()
    {
        foreach(var level in LevelsForAnalytics)
        {
            level.Value.Load();
        }
    }
	
    /// <summary>
    /// Moves Camera.main's field of view toward value at 20 degrees per second, so 60 to 40 takes
    /// about a second. It snaps exactly to value once within 0.1. With timeScale 0, deltaTime is 0
    /// and the loop never ends.
    /// </summary>
    public static IEnumerator ChangeFieldOfView(float value)
    {
        // Steps towards the target from either side.
        while (Mathf.Abs(Camera.main.fieldOfView - value) > 0.1f)
        {
            Camera.main.fieldOfView = Mathf.MoveTowards(Camera.main.fieldOfView, value, Time.deltaTime * 20);
            yield return null;
        }
        Camera.main.fieldOfView = value;
        
    }

    /// <summary>
    /// One mile per hour is 0.44704 m/s, so 10 mph returns 4.4704.
    /// </summary>
    public static float Convert_Miles_Per_Hour_To_Meters_Per_Second(float value)
    {
        return value * 0.44704f;
    }

    public static float Convert_Meters_Per_Second_To_Kilometers_Per_Hour(float value)
    {
        // 1 m/s is 3.6 km/h, so 10 m/s gives 36.
        return value * 3.6f;
    }
	
    /// <summary>
    /// Writes the message to the log.
    /// </summary>
    internal static void Log(object message)
    {
		Debug.Log(message);
    }
}
