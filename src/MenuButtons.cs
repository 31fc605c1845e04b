/*
 * Runs the level select and settings menus. Start copies music volume and toggle states from
 * UserData, sets ad and analytics state, and fills GameTools.Levels once. Choosing an unlocked
 * level opens the garage view. Start in the garage then shows the loading screen for that level's
 * scene, or reports a locked car.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Pairs a button image with its on and off sprites, so a toggle can swap the icon in one call.
/// </summary>
[System.Serializable]
public struct ImgButton
{
	public Image AButton;
	public Sprite On;
	public Sprite Off;
	public void ChangeSprite(bool on)
	{
		AButton.sprite = on ? On : Off;
	}
}

public class MenuButtons : MonoBehaviour {
	public ImgButton SoundButton;
	public ImgButton MusicButton;
	public ImgButton ControlButton;
	public GameObject GarageView;
	public GameObject SettingsUI;
	public GameObject LevelsUI;
	public List<LevelButton> LevelButtons;

	// Use this for initialization
	void Start () {
		Garage.Instance.audio.volume = UserData.Music;
		MusicButton.ChangeSprite (UserData.Music == 1);
		SoundButton.ChangeSprite (UserData.Sound == 1);
		ControlButton.ChangeSprite (UserData.Control == ControlType.TiltControl);
		Singleton<GameManager>.Instance.Race = false;
		PopUp.Instance.gameObject.SetActive (false);
		AdMob_Manager.Instance.loadBanner (AdmobAd.BannerAdType.SMART_BANNER, AdmobAd.AdLayout.TOP, true);
		AdMob_Manager.Instance.showInterstitial (false);
		GoogleAnalytics.Instance.LogScreen ("Select Level");
		// The list is built only when it is empty, so coming back to this menu does not add the
		// same levels again.
		if (GameTools.Levels == null || GameTools.Levels.Count == 0) {
			GameTools.Levels = new List<Level>();
			foreach (LevelButton button in LevelButtons) {
				GameTools.Levels.Add(button.Level);
			}
		}
		AdmobAd.Instance().HideBannerAd();
	}

	public void LevelButtonsClick (int index) {
		Singleton<ButtonClickSound>.Instance.Click ();
		// index starts at 1, so button 1 maps to LevelButtons[0]. Clicks on levels above
		// UnlockedLevel are ignored.
		LevelButton selectedButton = LevelButtons[index - 1];
		if (UserData.UnlockedLevel < selectedButton.Level.Number) {
			return;
		}
		GameTools.CurrentLevel = selectedButton.Level;
		LevelsUI.SetActive (false);
		GarageView.SetActive (true);
		Garage.Instance.enabled = true;
		GarageUI.Instance.ChangeView();
		LoadingScript.LevelName = selectedButton.LevelName;
	}

	public void MenuButtonsClicks (string message) {
		Singleton<ButtonClickSound>.Instance.Click ();
		switch (message) {
		case "Settings":
			LevelsUI.SetActive (false);
			SettingsUI.SetActive (true);
			MusicButton.ChangeSprite (UserData.Music == 1);
			SoundButton.ChangeSprite (UserData.Sound == 1);
			ControlButton.ChangeSprite (UserData.Control == ControlType.TiltControl);
			GoogleAnalytics.Instance.LogScreen ("Settings");
			break;
		case "Back":
			LevelsUI.SetActive (true);
			// Back closes settings if they are open. Otherwise it leaves the garage and calls
			// ChangeView again, which undoes the switch made when a level was chosen.
			if (SettingsUI.activeSelf) {
				SettingsUI.SetActive (false);
			} else {
				GarageView.SetActive (false);
				GarageUI.Instance.ChangeView();
			}
			break;
		case "Music":
			UserData.Music = UserData.Music == 1 ? 0 : 1;
			MusicButton.ChangeSprite (UserData.Music == 1);
			Garage.Instance.audio.volume = UserData.Music;
			break;
		case "Sound":
			UserData.Sound = UserData.Sound == 1 ? 0 : 1;
			SoundButton.ChangeSprite (UserData.Sound == 1);
			break;
		case "Control":
			UserData.Control = UserData.Control == ControlType.SteerControl ? ControlType.TiltControl : ControlType.SteerControl;
			ControlButton.ChangeSprite (UserData.Control == ControlType.TiltControl);
			break;
		case "Start":
			// Every two unlocked levels open one more car. With UnlockedLevel 5, cars 0 to 2 are
			// open (5 / 2 = 2), and car 3 asks for level 6.
			if (Garage.Instance.CurrentIndex <= UserData.UnlockedLevel / 2) {
				GoogleAnalytics.Instance.LogScreen (string.Format ("Selected Car: {0}", Singleton<GameManager>.Instance.PlayerCarIndex));
				gameObject.SetActive (false);
				Singleton<LoadingScript>.Instance.DontHideAutomat = true;
				Singleton<LoadingScript>.Instance.gameObject.SetActive (true);
			} else {
				PopUp.Instance.Show ("Locked", "This Car Is Locked. Unlock Level " + Garage.Instance.CurrentIndex * 2 + " To Unlock It.");
			}
			break;
		case "Welcome":
			GoogleAnalytics.Instance.LogScreen ("Brief Screen Passed");
			break;
		default:
			break;
		}
	}
}
