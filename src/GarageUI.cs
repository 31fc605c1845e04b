/*
 * Runs the garage screen. It shows a welcome panel on the first launch, fills the stat bars for
 * the car on show and passes arrow and colour clicks to Garage. ChangeView switches
 * Garage.Instance.CamView, and the CamView coroutine then eases GarageCam toward DefPos or
 * CarViewPos.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GarageUI : MonoBehaviour {
	public float CamSpeed;
	public GameObject Parameters;
	public GameObject Welcome;
	public Text LockedCarMessage;
	public Image AccelerationSprite;
	public Image SpeedSprite;
	public Image HandlingSprite;
	public GameObject BackFromCarView;
	public GameObject BackFromGarageView;
	public GameObject TheLock;
	public Transform GarageCam;
	public Transform DefPos;
	public Transform CarViewPos;
	public static GarageUI Instance;
	// Use this for initialization
	void Awake () {
		Instance = this;
		// A missing key reads as 0, so the welcome panel shows only once; the flag is saved as 1
		// at once so later launches hide the panel.
		if (PlayerPrefs.GetInt (GameTools.CheckFirstTimeSaveName, 0) == 0) {
			PlayerPrefs.SetInt (GameTools.CheckFirstTimeSaveName, 1);
			Welcome.SetActive (true);
		} else {
			Welcome.SetActive (false);
		}
	}
	/// <summary>
	/// carName is not used. Each value becomes an image fill amount, so 0.5 fills half of the bar.
	/// </summary>
	public void SetCarParameters (string carName, float acceleration, float topSpeed, float handling) {
		AccelerationSprite.fillAmount = acceleration;
		SpeedSprite.fillAmount = topSpeed;
		HandlingSprite.fillAmount = handling;
	}

	public void ChangeView () {
		Garage.Instance.CamView = Garage.Instance.CamView == GarageCamView.Car ? GarageCamView.Default : GarageCamView.Car;
		Parameters.SetActive(Garage.Instance.CamView == GarageCamView.Car);
		// The turntable spins only in the default view, so the car holds still while the camera is
		// close to it.
		Garage.Instance.GetComponent<LoopRotation>().enabled = Garage.Instance.CamView == GarageCamView.Default;
		// Stopping the coroutine by name first keeps two camera moves from running at the same
		// time.
		StopCoroutine ("CamView");
		StartCoroutine ("CamView");
	}

	public void ButtonClicks (string message) {
		Singleton<ButtonClickSound>.Instance.Click ();
		switch (message) {
		case "Left":
			Garage.Instance.Scroll (false);
			break;
		case "Right":
			Garage.Instance.Scroll (true);
			break;
		}
	}

	public void ColorButtons (int index) {
		Singleton<ButtonClickSound>.Instance.Click ();
		Garage.Instance.ChangeColor (index);
	}

	IEnumerator CamView () {
		// t is both the step and the Lerp weight from the current pose, so the motion eases out.
		// With CamSpeed 2 at 60 fps, t grows by about 0.033 a frame and passes 1 after about 30
		// frames.
		float t = Time.deltaTime * CamSpeed;
		// Resets the car to its stored pose, which undoes any turntable spin.
		Garage.Instance.transform.position = Garage.Instance.Position;
		Garage.Instance.transform.rotation = Garage.Instance.Rotation;
		switch (Garage.Instance.CamView) {
		case GarageCamView.Default:
			while (t <= 1f) {
				GarageCam.transform.position = Vector3.Lerp (GarageCam.transform.position, DefPos.position, t);
				GarageCam.transform.rotation = Quaternion.Lerp (GarageCam.transform.rotation, DefPos.rotation, t);
				t += Time.deltaTime * CamSpeed;
				yield return null;
			}
			break;
		case GarageCamView.Car:
			while (t <= 1f) {
				GarageCam.transform.position = Vector3.Lerp (GarageCam.transform.position, CarViewPos.position, t);
				GarageCam.transform.rotation = Quaternion.Lerp (GarageCam.transform.rotation, CarViewPos.rotation, t);
				t += Time.deltaTime * CamSpeed;
				yield return null;
			}
			break;
		}

	}
}
