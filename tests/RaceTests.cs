/*
 * Plays the game through Session's helpers. Each test boots a fresh engine with Start, Garage or
 * Race, sends typed commands such as button clicks and waits, then checks scene objects, the car's
 * physics, the time scale, saved preferences and console output. The waits are timed to the game:
 * 5.5 seconds covers loading into a level and 3.1 covers the countdown, and later asserts depend
 * on them.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>Race start, driving, the race menu and the helpers they use.</summary>
public class RaceTests
{
    /// <summary>
    /// Read fresh on every access as the magnitude of the car rigidbody's velocity, so successive
    /// asserts see the speed at that moment.
    /// </summary>
    private static float Speed { get { return Acar.Instance.rigidbody.velocity.magnitude; } }

    [Fact]
    public void RaceStartsAfterTutorialOnceAndCountdown()
    {
        Garage();
        Do("Menu LevelButtonsClick 1", "Menu MenuButtonsClicks Start", "wait 5.5");
        Assert.True(Camera.main.transform.position.z < 0 && Camera.main.transform.position.y > 0 && SmoothFollow.Instance.enabled);
        Assert.False(Shown("LoadingScreen"));
        Assert.True(Shown("TouchTutorial") && Shown("SteerControl"));
        Assert.True(Find<AudioSource>("MainAudio").isPlaying);
        // After the tutorial closes the countdown shows 3, then 1 two seconds later. The car is
        // enabled only after one more second, which is why Race waits 3.1 seconds.
        Do("wait 2", "TouchTutorial SetActive False");
        Assert.Equal("3", Find<Text>("TimerLabel").text);
        Do("wait 2");
        Assert.Equal("1", Find<Text>("TimerLabel").text);
        Assert.False(Acar.Instance.enabled);
        Do("wait 1");
        Assert.True(Acar.Instance.enabled && Singleton<GameManager>.Instance.Race);
        Assert.False(Shown("TimerLabel"));

        // After a restart the touch tutorial does not appear again, and the countdown starts
        // straight away.
        Do("GameplayUI ButtonClicks Restart", "wait 5.5");
        Assert.False(Shown("TouchTutorial"));
        Assert.True(Shown("TimerLabel"));
    }

    [Fact]
    public void GasBrakeSteerAndNitroDriveTheCar()
    {
        Race();
        Do("GameplayUI ButtonClicks Gas", "wait 2");
        Assert.True(Speed > 20 && Acar.Instance.transform.position.z > 20);
        Do("GameplayUI ButtonClicks Nitro", "wait 0.5");
        Assert.True(Speed > Acar.Instance.MaxSpeed);
        Do("GameplayUI ButtonClicks EndNitro", "wait 0.5");
        // Once nitro ends while gas is still held, speed settles to MaxSpeed within three decimal
        // places.
        Assert.Equal(Acar.Instance.MaxSpeed, Speed, 3);
        Do("GameplayUI ButtonClicks Right", "wait 0.5");
        // Euler y lies in 0 to 360, so a right turn gives a small positive angle and a left turn
        // wraps into 270 to 359.
        Assert.InRange(Acar.Instance.transform.eulerAngles.y, 1, 90);
        Do("GameplayUI ButtonClicks NoSteer", "GameplayUI ButtonClicks Left", "wait 1");
        Assert.InRange(Acar.Instance.transform.eulerAngles.y, 270, 359);
        Do("GameplayUI ButtonClicks NoSteer", "GameplayUI ButtonClicks EndBrake", "GameplayUI ButtonClicks Brake", "wait 3");
        Assert.True(Speed < 1);
    }

    [Fact]
    public void WheelDragAndTiltSteer()
    {
        Race();
        // Dragging the wheel 100 pixels down gives a SteerInput of about 0.47. Releasing it with
        // OnPress False returns the input to zero.
        Do("mouse 100 100", "Wheel OnDrag", "mouse 100 200", "Wheel OnDrag");
        Assert.Equal(0.47f, Acar.Instance.SteerInput, 2);
        Do("Wheel OnPress False");
        Assert.Equal(0, Acar.Instance.SteerInput);

        // Race resets the engine, so it can be called again within one test. Tilt control swaps
        // the wheel for the touch buttons, and a tilt of -0.5 becomes a SteerInput of -0.5.
        Race(control: ControlType.TiltControl);
        Assert.True(Shown("TouchControl") && !Shown("SteerControl"));
        Do("tilt -0.5", "wait 1");
        Assert.Equal(-0.5f, Acar.Instance.SteerInput);
        Assert.InRange(Acar.Instance.transform.eulerAngles.y, 300, 359);
    }

    [Fact]
    public void ResetWaitsFiveSecondsAndCamerasFollow()
    {
        Race();
        // A Reset one second in leaves the car at y 0. A second Reset at five seconds in total
        // lifts the car to y 1 and stops it.
        Do("GameplayUI ButtonClicks Gas", "wait 1", "GameplayUI ButtonClicks Reset");
        Assert.Equal(0, Acar.Instance.transform.position.y);
        Do("wait 4", "GameplayUI ButtonClicks Reset");
        var car = Acar.Instance.transform.position;
        Assert.Equal(1, car.y);
        Assert.True(Speed < 1);

        var miniMap = GameObject.Find("MiniMapCamera").transform.position;
        Assert.Equal((car.x, car.z), (miniMap.x, miniMap.z));
        var skybox = GameObject.Find("Skybox").transform;
        // The expected offset is (0,0,100) minus (0,10,-20), which is (0,-10,120), and it must
        // hold within 2 units.
        Near(new Vector3(0, 0, 100) - new Vector3(0, 10, -20), skybox.position - Camera.main.transform.position, 2);
        Assert.True(Camera.main.transform.position.z < car.z);

        // Each press swaps the main camera between parented to SecondCam with SmoothFollow off,
        // and unparented with SmoothFollow on.
        Do("GameplayUI ButtonClicks Camera");
        Assert.Equal("SecondCam", Camera.main.transform.parent.name);
        Assert.False(SmoothFollow.Instance.enabled);
        Do("GameplayUI ButtonClicks Camera");
        Assert.Null(Camera.main.transform.parent);
        Assert.True(SmoothFollow.Instance.enabled);
    }

    [Fact]
    public void PauseWindowStopsTimeTogglesSettingsAndResumes()
    {
        Race();
        Do("GameplayUI ButtonClicks Pause", "wait 1");
        Assert.True(GameTools.Paused && Shown("PauseWindow") && !Shown("GameUi"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Acar.Instance.audio.isPlaying);
        Do("GameplayUI ButtonClicks Music", "GameplayUI ButtonClicks Sound", "GameplayUI ButtonClicks Control");
        Assert.Equal("MusicButton off", Find<Image>("MusicButton").sprite.name);
        Assert.Equal("SoundButton off", Find<Image>("SoundButton").sprite.name);
        Assert.Equal("ControlButton on", Find<Image>("ControlButton").sprite.name);
        Assert.Equal((0f, 0f), (Find<AudioSource>("MainAudio").volume, Acar.Instance.audio.volume));
        // The control setting is saved as an int. Toggling from the default steer control stores
        // 1, matching the cast in Session.Start.
        Assert.Equal(1, PlayerPrefs.GetInt(GameTools.ControlSaveName, 0));
        Assert.True(GameplayUI.Instance.TouchControl.activeSelf && !GameplayUI.Instance.SteerControl.activeSelf);

        // The first Resume after switching to tilt shows the tilt tutorial and keeps the time
        // scale at 0. Only a later pause and resume sets it back to 1.
        Assert.Contains("Level 1, Restarted 1 Times", Said("GameplayUI ButtonClicks Resume"));
        Assert.True(Shown("TiltTutorial"));
        Assert.Equal(0, Time.timeScale);
        Do("TiltTutorial SetActive False", "GameplayUI ButtonClicks Pause", "GameplayUI ButtonClicks Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(GameTools.Paused);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=" + Scenes.BundleId, Said("GameplayUI ButtonClicks Rate"));
    }

    [Fact]
    public void RestartNextAndMenuLoadTheirScenes()
    {
        // Unlocking level 3 lets Next move from Level2 to Level3. Play Again reloads Level2 with
        // the car back at the origin.
        Race(level: 2, unlockedLevel: 3);
        Do("GameplayUI ButtonClicks Gas", "wait 1", "GameplayUI ButtonClicks Play Again", "wait 3.2");
        Assert.Equal("Level2", Application.loadedLevelName);
        Near(Vector3.zero, Acar.Instance.transform.position);

        Do("wait 2.5", "GameplayUI ButtonClicks Next", "wait 3.2");
        Assert.Equal("Level3", Application.loadedLevelName);
        Do("wait 8", "GameplayUI ButtonClicks Next");
        Assert.False(Shown("LoadingScreen"));

        Do("GameplayUI ButtonClicks Menu", "wait 3.2");
        Assert.Equal("Garage", Application.loadedLevelName);
        Assert.False(Shown("LoadingScreen") || Singleton<GameManager>.Instance.Race);
    }

    [Fact]
    public void AnalyticsCountsArePerLevelAndSaved()
    {
        Start();
        // Counts are kept per level and saved. A new level 2 instance that calls Load goes from 1
        // to 2 losses, while level 3 starts its restarts at 1.
        var level = new LevelForAnalytics(2);
        Assert.Contains("Level 2, Lost 1 Times", Output(level.SetGameOverCount));
        level = new LevelForAnalytics(2);
        level.Load();
        Assert.Contains("Level 2, Lost 2 Times", Output(level.SetGameOverCount));
        Assert.Contains("Level 3, Restarted 1 Times", Output(new LevelForAnalytics(3).SetRestartCount));
    }

    [Fact]
    public void HelpersConvertUnitsAndChangeFieldOfView()
    {
        // 10 m/s times 3.6 is 36 km/h, and 10 mph times 0.44704 is 4.4704 m/s.
        Assert.Equal(36f, GameTools.Convert_Meters_Per_Second_To_Kilometers_Per_Hour(10), 3);
        Assert.Equal(4.4704f, GameTools.Convert_Miles_Per_Hour_To_Meters_Per_Second(10), 3);
        Race();
        // The coroutine reaches the target field of view within two seconds, both when narrowing
        // to 40 and when widening back to 70.
        RaceManager.Instance.StartCoroutine(GameTools.ChangeFieldOfView(40));
        Do("wait 2");
        Assert.Equal(40, Camera.main.fieldOfView);
        RaceManager.Instance.StartCoroutine(GameTools.ChangeFieldOfView(70));
        Do("wait 2");
        Assert.Equal(70, Camera.main.fieldOfView);
    }
}
