/*
 * Drives the in-race interface. Every UI button calls ButtonClicks with a fixed message string,
 * and the switch routes it to pause and resume, or to scene changes through LoadingScript. Other
 * messages switch the camera, toggle settings saved in UserData, or write driving input to Acar.
 * Awake publishes the static Instance that other scripts use. Start syncs the control panels and
 * volumes with UserData. Time.timeScale and GameTools.Paused are changed together on every pause
 * and exit path.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayUI : MonoBehaviour
{
    public ImgButton MusicButton;
    public ImgButton SoundButton;
    public ImgButton ControlButton;

    public GameObject PauseWindow;
    public GameObject GameUi;
    public GameObject WinWindow;
    public GameObject GameOverWindow;
    public GameObject BrakeSprite;
    public GameObject WrongDirection;
    
    public GameObject SteerControl;
    public GameObject TouchControl;

    public GameObject TouchTutorial;
    public GameObject TiltTutorial;
    
    public GameObject CarUnlocked;

    public Button ResetButton;
    public Text PlaceText;
    public Text SpeedText;
    public Text NitroPercent;
    public Image NitroStateSprite;
    public Image NitroSprite;

    /// <summary>
    /// Start finds this by tag; a scene without a "SecondCam" object makes Start throw.
    /// </summary>
    private Transform CamSecond;

    /// <summary>
    /// 0 means the camera follows the car with SmoothFollow; 1 means it is parented to CamSecond.
    /// </summary>
    private int _camFlag;
    /// <summary>
    /// Set in Awake; GameStartCamera uses it to hide and show this UI and its tutorials.
    /// </summary>
    public static GameplayUI Instance;
	
    public Text TimerLabel;

    void Awake()
    {
        Instance = this;
    }

    private System.Collections.IEnumerator EnableReset()
    {
        yield return new WaitForSeconds(.5f);
        Debug.Log("Enabling Reset");
        ResetButton.enabled = true;
    }

    void Start()
    {
        CamSecond = GameObject.FindGameObjectWithTag("SecondCam").transform;
        // SteerControl is shown for steer control, and TouchControl for tilt control.
        SteerControl.SetActive(UserData.Control == ControlType.SteerControl);
        TouchControl.SetActive(UserData.Control == ControlType.TiltControl);
        Singleton<MainAudio>.Instance.Volume(UserData.Music);
        Singleton<MainAudio>.Instance.Play();
        // Sound settings are 0 or 1 and are used directly as volumes.
        Acar.Instance.audio.volume = UserData.Sound;
    }

    public void ButtonClicks(string message)
    {
        // The click plays for every message, including unmatched ones and Reset presses that are
        // ignored.
        Singleton<ButtonClickSound>.Instance.Click();
        switch (message)
        {
            case "Pause":
                Acar.Instance.audio.Pause();
                GameTools.Paused = true;
                // timeScale 0 freezes physics and scaled waits until Resume, Menu, Play Again or
                // Restart set it back.
                Time.timeScale = 0;
                PauseWindow.SetActive(true);
                GameUi.SetActive(false);
                MusicButton.ChangeSprite(UserData.Music == 1);
                SoundButton.ChangeSprite(UserData.Sound == 1);
                ControlButton.ChangeSprite(UserData.Control == ControlType.TiltControl);
                break;

            case "Resume":
                GameTools.Paused = false;
                // Each resume adds one to the current level's stored restart count.
                GameTools.LevelsForAnalytics[GameTools.CurrentLevel.Number].SetRestartCount();
                Acar.Instance.audio.Play();
                PauseWindow.SetActive(false);
                GameUi.SetActive(true);

                // If a tutorial opens for the first time, time stays frozen; otherwise play
                // resumes at normal speed.
                switch (UserData.Control)
                {
                    case ControlType.TiltControl:
                        if (PlayerPrefs.GetInt(GameTools.TiltTutorialShown, 0) == 0)
                        {
                            PlayerPrefs.SetInt(GameTools.TiltTutorialShown, 1);
                            TiltTutorial.SetActive(true);
                        }
                        else
                            Time.timeScale = 1;
                        break;
                    default:
                        if (PlayerPrefs.GetInt(GameTools.TouchTutorialShown, 0) == 0)
                        {
                            PlayerPrefs.SetInt(GameTools.TouchTutorialShown, 1);
                            Instance.TouchTutorial.SetActive(true);
                        }
                        else
                            Time.timeScale = 1;
                        break;
                }
                break;

            case "Menu":
                GameTools.Paused = false;
                Time.timeScale = 1;
                Singleton<MainAudio>.Instance.Stop();
                Acar.Instance.audio.Stop();
                Singleton<GameManager>.Instance.Race = false;
                Singleton<LoadingScript>.Instance.DontHideAutomat = false;
                // LoadingScript reads the static LevelName once activated, and this UI then hides
                // itself.
                LoadingScript.LevelName = "Garage";
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                AdmobAd.Instance().ShowBannerAd();
                gameObject.SetActive(false);
                break;

            case "Camera":
                #region Camera Toggle
                _camFlag = _camFlag == 0 ? 1 : 0;
                switch (_camFlag)
                {
                    case 0:
                        Camera.main.GetComponent<SmoothFollow>().enabled = true;
                        Camera.main.transform.parent = null;
                        break;
                    case 1:
                        Camera.main.GetComponent<SmoothFollow>().enabled = false;
                        // Attached mode parents the camera to CamSecond and zeroes its local pose
                        // so it sits exactly there; follow mode detaches it and lets SmoothFollow
                        // move it.
                        Camera.main.transform.parent = CamSecond;
                        Camera.main.transform.localPosition = Vector3.zero;
                        Camera.main.transform.localRotation = Quaternion.identity;
                        break;
                }
                #endregion
                break;
            case "Rate":
                Application.OpenURL(Singleton<GameManager>.Instance.GameUrl + Singleton<GameManager>.Instance.BundleId);
                break;
            case "Play Again":
                GameTools.Paused = false;
                Time.timeScale = 1;
                Singleton<GameManager>.Instance.Race = false;
                Acar.Instance.audio.Stop();
                // Same reload as Restart, except that Play Again also sets DontHideAutomat to
                // true.
                Singleton<LoadingScript>.Instance.DontHideAutomat = true;
                LoadingScript.LevelName = Application.loadedLevelName;
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "Music":
                UserData.Music = UserData.Music == 1 ? 0 : 1;
                MusicButton.ChangeSprite(UserData.Music == 1);
                Singleton<MainAudio>.Instance.Volume(UserData.Music);
                break;
            case "Sound":
                UserData.Sound = UserData.Sound == 1 ? 0 : 1;
                SoundButton.ChangeSprite(UserData.Sound == 1);
                Acar.Instance.audio.volume = UserData.Sound;
                break;
            case "Control":
                UserData.Control = UserData.Control == ControlType.SteerControl ? ControlType.TiltControl : ControlType.SteerControl;
                ControlButton.ChangeSprite(UserData.Control == ControlType.TiltControl);
                SteerControl.SetActive(UserData.Control == ControlType.SteerControl);
                TouchControl.SetActive(UserData.Control == ControlType.TiltControl);
                Acar.Instance.TorqueInput = 1;
                break;
            case "Reset":
		        // Reset is ignored for five seconds after RaceManager.startTime: with startTime
		        // 10, a press at 13 returns, and one at 15.2 resets the car.
		        if (Time.time - RaceManager.Instance.startTime < 5)
			        return;
			
                Acar.Instance.Reset();
                GameTools.Log("Reset");
                break;
            case "Restart":
                GameTools.Paused = false;
                Time.timeScale = 1;
                Singleton<GameManager>.Instance.Race = false;
                Acar.Instance.audio.Stop();
                LoadingScript.LevelName = Application.loadedLevelName;
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "Brake":
                Acar.Instance._braking = true;
                break;
            case "EndBrake":
                Acar.Instance.TorqueInput = 0f;
                Acar.Instance._braking = false;
                break;
            case "Gas":
                // Gives a small push with the default force mode and sets full torque.
                Acar.Instance.rigidbody.AddForce(Acar.Instance.transform.forward * 1f);
                Acar.Instance.TorqueInput = 1;
                break;
            case "EndGas":
                Acar.Instance.TorqueInput = 0;
                break;
            case "Nitro":
                Acar.Instance.UseNitro();
                break;
            case "EndNitro":
                Acar.Instance.DisableNitroEffect = true;
                break;
            case "Left":
                // Left and Right set a steer rate of -2 or 2; NoSteer clears both the rate and the
                // current steer input.
                Acar.Instance.SteerDelta = -2f;
                break;
            case "NoSteer":
                Acar.Instance.SteerDelta = 0f;
                Acar.Instance.SteerInput = 0f;
                break;
            //Steer Control Type
            case "Right":
                Acar.Instance.SteerDelta = 2f;
                break;
            case "Next":
                // IndexOf returns -1 when CurrentLevel is not in Levels, so Next then loads the
                // first level. On the last level it returns and nothing changes.
                var index = GameTools.Levels.IndexOf(GameTools.CurrentLevel);
                index++;
                if (index > GameTools.Levels.Count - 1)
                    return;
                GameTools.CurrentLevel = GameTools.Levels[index];
                LoadingScript.LevelName = GameTools.CurrentLevel.LevelName;
                Singleton<LoadingScript>.Instance.DontHideAutomat = true;
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Each frame moves the camera a growing fraction of the way to the target. The fraction rises
    /// by 3 × deltaTime, so the loop ends after about a third of a second at a steady frame rate,
    /// without a final snap.
    /// </summary>
    private System.Collections.IEnumerator ChangeCam(Transform to)
    {
        Transform camTransform = Camera.main.transform;
        var tParam = Time.deltaTime * 3f;
        while (tParam <= 1f)
        {
            camTransform.position = Vector3.Lerp(camTransform.position, to.position, tParam);
            camTransform.rotation = Quaternion.Lerp(camTransform.rotation, to.rotation, tParam);
            tParam += Time.deltaTime * 3f;
            yield return null;
        }
    }
}
