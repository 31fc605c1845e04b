/*
 * Builds each scene in code. Register maps scene names to builder methods; Engine.Load calls the
 * builder, then wakes the scripts of the built objects that are active, in creation order. Loading
 * creates the GameManager and the car and window prefabs kept across scene loads. Garage builds
 * the garage UI, cars, pop-up and menus, and Race builds one layout shared by all three levels.
 * The private helpers create named objects, optionally under a parent and inactive, and attach a
 * component, a pose or a label.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code from its classes with their inspector fields wired; art is left blank.
/// </summary>
public static class Scenes
{
    public const string BundleId = "com.example.racing";

    /// <summary>The garage's cars, slowest first: name, top speed, acceleration, handling.</summary>
    private static readonly (string Name, float TopSpeed, float Acceleration, float Handling)[] Cars =
    {
        ("Compact", 0.4f, 0.5f, 0.9f), ("Roadster", 0.7f, 0.6f, 0.7f), ("Racer", 0.9f, 0.8f, 0.6f)
    };

    /// <summary>
    /// Level1 to Level3 share one builder, so every level gets the same layout. These names are the
    /// ones the garage's LevelButtons carry.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Loading", Loading);
        Engine.Register("Garage", Garage);
        foreach (var level in new[] { "Level1", "Level2", "Level3" })
            Engine.Register(level, Race);
    }

    private static void Loading()
    {
        var manager = Add<GameManager>("GameManager");
        manager.JsonUrl = "http://ads.example/ad/main.json";
        manager.BundleId = BundleId;
        manager.GameUrl = "https://play.google.com/store/apps/details?id=";
        // PreCloseWindow is a kept root, and its children are not roots, so Load's clean-up leaves
        // the window with its title and banner in place.
        manager.PreCloseWindow = Prefab("PreCloseWindow");
        Label("PreCloseTitle", manager.PreCloseWindow, "Leaving already? Try these:");
        var banner = Add<RawImage>("BackBanner", manager.PreCloseWindow).gameObject.AddComponent<IASBanner>();
        banner.IsBackscreen = true;
        banner.Id = 1;
        manager.PlayerCars = new List<GameObject>();
        // One inactive, kept prefab per car, in Cars order, so PlayerCars[i] is the i-th car
        // counting from the slowest.
        foreach (var car in Cars)
        {
            var playerCar = Prefab(car.Name);
            // Acar starts disabled, so the clone RaceManager makes doesn't drive until
            // RaceManager.EnableCars enables it.
            playerCar.AddComponent<Acar>().enabled = false;
            playerCar.AddComponent<AudioSource>();
            playerCar.AddComponent<Rigidbody>();
            Pose("SecondCam", playerCar, new Vector3(0, 1.2f, 0.5f), Vector3.zero).gameObject.tag = "SecondCam";
            manager.PlayerCars.Add(playerCar);
        }
        // ButtonClickSound.Click plays this object's AudioSource. As a Singleton, the object is
        // kept across loads once it wakes.
        Add<AudioSource>("ButtonClickSound").gameObject.AddComponent<ButtonClickSound>();
        Label("LoadingText", Add<LoadingScript>("LoadingScreen").gameObject, "Loading...");
    }

    private static void Garage()
    {
        var ui = Add<GarageUI>("GarageUI");
        ui.CamSpeed = 3;
        ui.GarageCam = Add<Camera>("GarageCamera").transform;
        ui.DefPos = Pose("DefPos", null, new Vector3(0, 4, -12), new Vector3(15, 0, 0));
        ui.CarViewPos = Pose("CarViewPos", null, new Vector3(3, 1.5f, -5), new Vector3(10, -30, 0));
        ui.GarageCam.position = ui.DefPos.position;
        ui.GarageCam.rotation = ui.DefPos.rotation;
        ui.Welcome = Obj("Welcome", ui.gameObject);
        Label("WelcomeText", ui.Welcome, "Welcome to the garage!");
        ui.Parameters = Obj("Parameters", ui.gameObject, false);
        ui.AccelerationSprite = Add<Image>("Acceleration", ui.Parameters);
        ui.SpeedSprite = Add<Image>("Speed", ui.Parameters);
        ui.HandlingSprite = Add<Image>("Handling", ui.Parameters);
        ui.TheLock = Obj("CarLock", ui.gameObject);
        ui.LockedCarMessage = Label("LockedCarMessage", ui.TheLock, string.Empty);
        ui.BackFromCarView = Obj("BackFromCarView", ui.gameObject);
        ui.BackFromGarageView = Obj("BackFromGarageView", ui.gameObject);

        var garage = Add<Garage>("Garage");
        garage.gameObject.AddComponent<AudioSource>();
        var rotation = garage.gameObject.AddComponent<LoopRotation>();
        rotation.RotationVector = Vector3.up;
        rotation.Speed = 10;
        garage.Cars = new List<ViewCar>();
        // Built fastest first, so the garage's own sort shows.
        for (var i = Cars.Length - 1; i >= 0; i--)
        {
            // i runs 2, 1, 0, so garage.Cars is filled Racer, Roadster, Compact.
            var car = Add<ViewCar>(Cars[i].Name, garage.gameObject);
            car.TopSpeed = Cars[i].TopSpeed;
            car.Acceleration = Cars[i].Acceleration;
            car.Handling = Cars[i].Handling;
            car.BodyMaterial = new Material { name = Cars[i].Name + " paint" };
            car.Colors = new[] { new CarColor { CarTexture = new Texture2D { name = "red" } }, new CarColor { CarTexture = new Texture2D { name = "blue" } } };
            garage.Cars.Add(car);
        }

        // Commands.Tap reads the receiver's collider before invoking OnMouseDown, so this
        // BoxCollider must exist for such a tap to go through.
        var view = Add<GarageView>("GarageCar");
        view.gameObject.AddComponent<BoxCollider>();
        view.Cam = ui.GarageCam;
        view.CarViewTransform = Pose("CloseView", null, new Vector3(1.5f, 1, -2.5f), new Vector3(5, -30, 0));
        // This is the same Transform as the UI's CarViewPos, so moving one moves the other.
        view.DefViewTransform = ui.CarViewPos;
        view.BackButton = Obj("BackButton", view.gameObject, false);

        var popUp = Add<PopUp>("PopUp");
        popUp.Title = Label("Title", popUp.gameObject, string.Empty);
        popUp.Message = Label("Message", popUp.gameObject, string.Empty);
        Add<RawImage>("Banner").gameObject.AddComponent<IASBanner>();

        var menu = Add<MenuButtons>("Menu");
        menu.LevelsUI = Obj("LevelsUI", menu.gameObject);
        menu.LevelButtons = new List<LevelButton>();
        // Button i gets LevelName "Level" + i, matching a name Register gave the Race builder, and
        // a Lock child.
        for (var i = 1; i <= 3; i++)
        {
            var button = Add<LevelButton>(i.ToString(), menu.LevelsUI);
            button.LevelName = "Level" + i;
            Obj("Lock", button.gameObject).AddComponent<Lock>();
            menu.LevelButtons.Add(button);
        }
        menu.SettingsUI = Obj("SettingsUI", menu.gameObject, false);
        menu.SoundButton = Toggle("SoundButton", menu.SettingsUI);
        menu.MusicButton = Toggle("MusicButton", menu.SettingsUI);
        menu.ControlButton = Toggle("ControlButton", menu.SettingsUI);
        menu.GarageView = Obj("CarPanel", menu.gameObject, false);
    }

    private static void Race()
    {
        // Built first, so Load wakes it first. Its Awake clones the chosen car at this object's
        // pose, the origin, before any other race script wakes.
        Add<RaceManager>("RaceManager");
        // Built before GameplayUI, so GameStartCamera hides it before its Start runs.
        var camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, -20);
        camera.gameObject.AddComponent<GameStartCamera>();
        // SmoothFollow starts disabled, so the camera stays at (0, 10, -20) until something
        // enables it.
        camera.gameObject.AddComponent<SmoothFollow>().enabled = false;
        // Rotated 90 degrees about x, this camera, 50 units up, looks straight down.
        Pose("MiniMapCamera", null, new Vector3(0, 50, 0), new Vector3(90, 0, 0)).gameObject.AddComponent<Camera>().gameObject.AddComponent<MiniMapCam>();
        Pose("Skybox", null, new Vector3(0, 0, 100), Vector3.zero).gameObject.AddComponent<MySkybo>();
        Add<AudioSource>("MainAudio").gameObject.AddComponent<MainAudio>();

        var ui = Add<GameplayUI>("GameplayUI");
        var root = ui.gameObject;
        ui.GameUi = Obj("GameUi", root);
        ui.SpeedText = Label("SpeedText", ui.GameUi, "0");
        ui.PlaceText = Label("PlaceText", ui.GameUi, "1");
        ui.NitroPercent = Label("NitroPercent", ui.GameUi, "100%");
        ui.NitroStateSprite = Add<Image>("NitroState", ui.GameUi);
        ui.NitroSprite = Add<Image>("Nitro", ui.GameUi);
        ui.BrakeSprite = Obj("BrakeSprite", ui.GameUi, false);
        ui.WrongDirection = Obj("WrongDirection", ui.GameUi, false);
        ui.ResetButton = Add<Button>("ResetButton", ui.GameUi);
        ui.SteerControl = Obj("SteerControl", ui.GameUi);
        var wheel = Pose("Wheel", ui.SteerControl, new Vector3(-5, -2, 0), Vector3.zero).gameObject.AddComponent<MouseDrag>();
        wheel.Cam = Pose("WheelCamera", ui.SteerControl, new Vector3(0, 0, -10), Vector3.zero).gameObject.AddComponent<Camera>();
        ui.TouchControl = Obj("TouchControl", ui.GameUi);
        ui.PauseWindow = Obj("PauseWindow", root, false);
        ui.MusicButton = Toggle("MusicButton", ui.PauseWindow);
        ui.SoundButton = Toggle("SoundButton", ui.PauseWindow);
        ui.ControlButton = Toggle("ControlButton", ui.PauseWindow);
        ui.WinWindow = Obj("WinWindow", root, false);
        ui.GameOverWindow = Obj("GameOverWindow", root, false);
        ui.CarUnlocked = Obj("CarUnlocked", root, false);
        ui.TouchTutorial = Obj("TouchTutorial", root, false);
        ui.TiltTutorial = Obj("TiltTutorial", root, false);
        ui.TimerLabel = Label("TimerLabel", root, string.Empty, false);
    }

    /// <summary>
    /// A null parent makes a root. An inactive object here is skipped, with its children, when Load
    /// wakes the scene.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Each call makes a new GameObject through Obj, so every Add gives a fresh object holding just
    /// this component.
    /// </summary>
    private static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    /// <summary>A prefab: kept inactive across scene loads; Instantiate makes active clones.</summary>
    private static GameObject Prefab(string name)
    {
        // Inactive and marked kept, so Load never destroys it and its scripts don't wake with a
        // scene.
        var prefab = Obj(name, null, false);
        Object.DontDestroyOnLoad(prefab);
        return prefab;
    }

    /// <summary>
    /// Position and angles are set after parenting and are world values, so the pose is the same
    /// whatever the parent.
    /// </summary>
    private static Transform Pose(string name, GameObject parent, Vector3 position, Vector3 euler)
    {
        var transform = Obj(name, parent).transform;
        transform.position = position;
        transform.eulerAngles = euler;
        return transform;
    }

    private static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        var label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Returns a plain ImgButton, not a component, holding a new Image and two sprites named name +
    /// " on" and name + " off".
    /// </summary>
    private static ImgButton Toggle(string name, GameObject parent)
    {
        return new ImgButton { AButton = Add<Image>(name, parent), On = new Sprite { name = name + " on" }, Off = new Sprite { name = name + " off" } };
    }
}
