/*
 * Three seconds after it is shown, loads the scene named by the static LevelName without blocking.
 * After the load, it stays active only if DontHideAutomat is set.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : Singleton<LoadingScript>
{
	public bool DontHideAutomat;
	private float _timer;
	private bool _loading;
	public static string LevelName = "Garage";
	
	void Start()
	{
		Application.runInBackground = true;
		GameTools.LoadAnalyticsLevels();
	}
	
	void Update()
	{
		if (_loading)
		{
			return;
		}

		_timer += Time.deltaTime;
		if (_timer > 3f)
		{
			// Setting the flag stops Update from starting a second load while this one runs.
			_loading = true;
			StartCoroutine(LoadLevel());
		}
	}
	
	private IEnumerator LoadLevel()
	{
		GameTools.Log("Loading Level: " + LevelName);
		AsyncOperation loading = Application.LoadLevelAsync(LevelName);
		yield return loading;
		
		_timer = 0;
		_loading = false;
		this.gameObject.SetActive(this.DontHideAutomat);
	}

	void OnEnable()
	{
		AdmobAd.Instance().ShowBannerAd();
	}
}
