// Stand-in for the AdMob plug-in's manager: it prints each call and shows no ads.
using UnityEngine;

public class AdMob_Manager
{
    public static readonly AdMob_Manager Instance = new AdMob_Manager();

    public void loadBanner(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout, bool option)
    {
        Debug.Log("AdMob: load banner " + type + " " + layout + " " + option);
    }

    public void showInterstitial(bool show)
    {
        Debug.Log("AdMob: interstitial " + show);
    }

    public void hideBanner(bool hide)
    {
        Debug.Log("AdMob: hide banner " + hide);
    }
}
