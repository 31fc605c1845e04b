/*
 * Keeps one level's lose and restart counts in PlayerPrefs and reports each new total to the log
 * and GoogleAnalytics. Load must run before the first increment, or the count restarts from 0 and
 * overwrites the saved value.
 */
using UnityEngine;

public class LevelForAnalytics
{
    public int Number;
    private int _count;
    private int _restartCount;
    private string _loseCountSaveName;
    private string _restartCountSaveName;

    public LevelForAnalytics(int number)
    {
        _count = 0;
        _restartCount = 0;
        Number = number;
        // Each key is the level number followed by a fixed suffix, giving every level its own pair
        // of keys.
        _loseCountSaveName = number + "kel;&s";
        _restartCountSaveName = number + "gh65%$";
    }

    public void Load()
    {
        _count = PlayerPrefs.GetInt(_loseCountSaveName, 0);
        _restartCount = PlayerPrefs.GetInt(_restartCountSaveName, 0);
    }

    public void SetGameOverCount()
    {
        _count++;
        PlayerPrefs.SetInt(_loseCountSaveName, _count);
        GameTools.Log("Level " + Number + ", Lost " + _count + " Times");
        GoogleAnalytics.Instance.LogScreen("Level " + Number + ", Lost " + _count + " Times");
    }

    public void SetRestartCount()
    {
        _restartCount++;
        PlayerPrefs.SetInt(_restartCountSaveName, _restartCount);
        GameTools.Log("Level " + Number + ", Restarted " + _restartCount + " Times");
        GoogleAnalytics.Instance.LogScreen("Level " + Number + ", Restarted " + _restartCount + " Times");
    }
}
