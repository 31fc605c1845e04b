/*
 * Each test boots through Start or Garage, then feeds text commands through Do and Said, such as
 * waits, key presses and object-and-method calls. Said also returns the printed lines, including
 * the stub's "OpenURL:" output. Checks read the engine's objects, the loaded level, UserData and
 * the UI components.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>Boot, banners, back key, loading screen, level menu, settings, garage and start.</summary>
public class MenuTests
{
    /// <summary>
    /// Ad URLs begin with this store prefix. Stripping it leaves the package suffix compared below,
    /// while the click log prints the full package name.
    /// </summary>
    private const string Store = "https://play.google.com/store/apps/details?id=com.example.";

    [Fact]
    public void BootFetchesBannersSortedSplitBySlotWithoutOwn()
    {
        Start();
        // Half a second of game time is enough for both banner sets to be fetched and marked
        // ready.
        Do("wait 0.5");
        var manager = Singleton<GameManager>.Instance;
        Assert.True(manager.MainAdsReady && manager.BackscreenAdsReady);
        // Slots 2a, 1b (own), 1a, 4a, 2b: slot 4 comes after a gap and is dropped.
        Assert.Equal(new[] { new[] { "farm" }, new[] { "puzzle", "golf" } },
            manager.MainAds.Select(slot => slot.Select(ad => ad.AdUrl.Replace(Store, string.Empty))));
        // The back-screen set is a flat list with one ad for each of slots 2 and 3.
        Assert.Equal(new[] { "2", "3" }, manager.BackscreenAds.Select(ad => ad.SlotId));
        string url = null;
        // With true and index 1 the quiz image comes back, the same one BackBanner shows later.
        Assert.Equal("http://ads.example/img/quiz.png", manager.GetAdTexture(true, 1, ref url).name);
        // Twenty draws with false and index 1 must give exactly two distinct images. The stub's
        // Random starts from a fixed seed, so the draws repeat from run to run.
        var picks = Enumerable.Range(0, 20).Select(i => manager.GetAdTexture(false, 1, ref url).name).Distinct();
        Assert.Equal(2, picks.Count());

        // By 3.5 s the Banner image shows farm, the only ad in the first main slot.
        Do("wait 3");
        Assert.Equal("http://ads.example/img/farm.png", Find<RawImage>("Banner").texture.name);
        // Clicking the banner logs a click for screen 0 with the package name, and then the stub
        // prints the store link it opens.
        var said = Said("Banner MouseDown");
        Assert.Contains("IAS Clicks / Screen: 0, URL: com.example.farm", said);
        Assert.Contains("OpenURL: " + Store + "farm", said);
    }

    [Fact]
    public void FailedFetchLeavesSetNotReadyAndGameGoing()
    {
        Start();
        // JsonUrl is switched before the first wait, so the fetch runs against this address.
        // Afterwards the main set stays unready, the banner is disabled and the menu still shows.
        Singleton<GameManager>.Instance.JsonUrl = "http://ads.example/ad/none.json";
        Do("wait 3.2");
        Assert.False(Singleton<GameManager>.Instance.MainAdsReady);
        Assert.False(Find<RawImage>("Banner").enabled);
        Assert.True(Shown("Menu"));
    }

    [Fact]
    public void BackKeyOpensPreCloseWindowOnce()
    {
        Start();
        // Two Escape presses give a single PreCloseWindow clone, with timeScale and the listener
        // volume at 0 and the quiz image on its banner.
        Do("wait 0.5", "key Escape", "key Escape", "wait 0.1");
        Assert.Single(Engine.Objects, o => o.name == "PreCloseWindow(Clone)");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("http://ads.example/img/quiz.png", Find<RawImage>("BackBanner").texture.name);
        Assert.Contains("OpenURL: " + Store + "quiz", Said("BackBanner MouseDown"));
    }

    [Fact]
    public void LoadingScreenLoadsAfterThreeSecondsThenHidesOrStays()
    {
        Start();
        // At 2.9 s Loading is still current. The next 0.3 s crosses the three-second mark and logs
        // the load, and because the stub loads at frame end, Garage is current right after.
        Do("wait 2.9");
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Contains("Loading Level: Garage", Said("wait 0.3"));
        Assert.Equal("Garage", Application.loadedLevelName);
        Assert.False(Shown("LoadingScreen"));

        // Choosing level 1 and pressing Start loads Level1 about 3 s later, and there the loading
        // screen stays shown.
        Do("Menu LevelButtonsClick 1", "Menu MenuButtonsClicks Start", "wait 3.2");
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.True(Shown("LoadingScreen"));
    }

    [Fact]
    public void LevelMenuLocksAboveUnlockedLevelAndOpensCarView()
    {
        Garage(unlockedLevel: 2);
        // With level 2 unlocked, only the lock under button 3 is active. Clicking that button
        // keeps LevelsUI shown and leaves LevelName at Garage.
        Assert.Equal(new[] { "3" }, Engine.Objects.Where(o => o.name == "Lock" && o.activeInHierarchy).Select(o => o.transform.parent.name));
        Do("Menu LevelButtonsClick 3");
        Assert.True(Shown("LevelsUI"));
        Assert.Equal("Garage", LoadingScript.LevelName);

        // An unlocked level sets LevelName, and after a second the car panel is open with the
        // camera at CarViewPos. Near is used here because Vector3 equality in the stubs is exact.
        Do("Menu LevelButtonsClick 2", "wait 1");
        Assert.Equal("Level2", LoadingScript.LevelName);
        Assert.True(Shown("CarPanel") && Shown("Parameters"));
        Near(GameObject.Find("CarViewPos").transform.position, Find<Camera>("GarageCamera").transform.position);
    }

    [Fact]
    public void SettingsToggleSpritesVolumeAndAreSaved()
    {
        Garage();
        // Settings opens first. Music and Sound then turn off and Control switches to tilt, each
        // change swapping its button sprite, and the Garage audio source ends at volume 0.
        Do("Menu MenuButtonsClicks Settings", "Menu MenuButtonsClicks Music", "Menu MenuButtonsClicks Sound", "Menu MenuButtonsClicks Control");
        Assert.Equal("MusicButton off", Find<Image>("MusicButton").sprite.name);
        Assert.Equal("SoundButton off", Find<Image>("SoundButton").sprite.name);
        Assert.Equal("ControlButton on", Find<Image>("ControlButton").sprite.name);
        Assert.Equal(0, Find<AudioSource>("Garage").volume);
        // Reloading UserData from the in-memory PlayerPrefs shows that all three choices were
        // stored.
        UserData.Load();
        Assert.Equal((0, 0, ControlType.TiltControl), (UserData.Music, UserData.Sound, UserData.Control));
    }

    [Fact]
    public void GarageBrowsesPaintsAndMovesTheCamera()
    {
        Garage();
        Assert.Equal(new[] { "Compact", "Roadster", "Racer" }, global::Garage.Instance.Cars.Select(c => c.name));
        Assert.True(Shown("Welcome"));
        Do("wait 1");
        // After a second the Garage object has turned more than 5 degrees about y.
        Assert.True(global::Garage.Instance.transform.eulerAngles.y > 5);

        // Left from the first car wraps to Racer, the last one, which stays locked until level 4;
        // its speed bar fill is 0.9.
        Do("GarageUI ButtonClicks Left");
        Assert.True(Shown("Racer") && Shown("CarLock"));
        Assert.Equal("Need to unlock level 4", Find<Text>("LockedCarMessage").text);
        Assert.Equal(0.9f, GarageUI.Instance.SpeedSprite.fillAmount);
        // Right wraps back to Compact, which is unlocked, and colour button 1 gives its body the
        // blue texture.
        Do("GarageUI ButtonClicks Right", "GarageUI ColorButtons 1");
        Assert.False(Shown("CarLock"));
        Assert.Equal("blue", Find<ViewCar>("Compact").BodyMaterial.mainTexture.name);

        var camera = Find<Camera>("GarageCamera").transform;
        // With level 1 chosen, clicking the car moves the camera to CloseView and shows
        // BackButton. Commands.Run then reports false for a second OnMouseDown, DefView returns
        // the camera to CarViewPos, and Back sends it to DefPos.
        Do("Menu LevelButtonsClick 1", "wait 1", "GarageCar OnMouseDown", "wait 1");
        Near(GameObject.Find("CloseView").transform.position, camera.position);
        Assert.True(Shown("BackButton"));
        Assert.False(Commands.Run("GarageCar OnMouseDown"));
        Do("GarageCar DefView", "wait 1");
        Near(GameObject.Find("CarViewPos").transform.position, camera.position);
        Assert.False(Shown("BackButton"));
        Do("Menu MenuButtonsClicks Back", "wait 1");
        Near(GameObject.Find("DefPos").transform.position, camera.position);

        // A reloaded garage no longer shows the Welcome panel.
        Engine.Load("Garage");
        Assert.False(Shown("Welcome"));
    }

    [Fact]
    public void StartLoadsLevelWithUnlockedCarOrNamesTheUnlockLevel()
    {
        Garage();
        Do("Menu LevelButtonsClick 1", "GarageUI ButtonClicks Right");
        // The garage reopens on the locked car it was left on, which must not become the player's.
        Engine.Load("Garage");
        Do("wait 0.1");
        Assert.Equal(0, Singleton<GameManager>.Instance.PlayerCarIndex);
        Do("Menu LevelButtonsClick 1", "Menu MenuButtonsClicks Start");
        // The reopened garage still shows Roadster, the car after Compact, so Start refuses it and
        // names level 2 as the level that unlocks it.
        Assert.Equal("This Car Is Locked. Unlock Level 2 To Unlock It.", Find<Text>("Message").text);
        // Left goes back to Compact, and Start then loads Level1 with a Compact clone shown.
        Do("GarageUI ButtonClicks Left", "Menu MenuButtonsClicks Start", "wait 3.2");
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.True(Shown("Compact(Clone)"));
    }
}
