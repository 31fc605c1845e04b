/*
 * Shows one ad image once GameManager reports that the matching ad set is ready, and opens the
 * ad's link when it is clicked. Update polls each frame until the image loads. OnEnable clears the
 * flag so the image is fetched again when the object is enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class IASBanner : MonoBehaviour
{
	public bool IsBackscreen;
	public int Id;
	private RawImage _image;
	private string _url;
	private bool _loaded;
	
	void Awake ()
	{
		_image = GetComponent<RawImage>();
		_image.enabled = false;
	}
	
	void OnEnable ()
	{
		_loaded = false;
	}
	
	void Update ()
	{
		if (!_loaded)
		{
			if ((IsBackscreen && Singleton<GameManager>.Instance.BackscreenAdsReady) || (!IsBackscreen && Singleton<GameManager>.Instance.MainAdsReady))
			{
				_image.texture = Singleton<GameManager>.Instance.GetAdTexture(IsBackscreen, Id, ref _url);
				_image.gameObject.AddComponent<BoxCollider>();
				_image.enabled = true;
				_loaded = true;
			}
		}
	}
	
	public void MouseDown ()
	{
		// Removes the store prefix so the log holds only the rest of the URL.
		GoogleAnalytics.Instance.LogEvent (IsBackscreen ? "PreClose IAS Clicks" : "IAS Clicks", "Screen: " + Id + ", URL: " + _url.Replace ("https://play.google.com/store/apps/details?id=", string.Empty));
		Application.OpenURL (_url);
	}
}
