// Stand-in for the AdMob plug-in's ad object: it prints each call and shows no ads.
using UnityEngine;

public class AdmobAd
{
    public enum BannerAdType { SMART_BANNER }

    public enum AdLayout { TOP }

    private static readonly AdmobAd Ad = new AdmobAd();

    public static AdmobAd Instance()
    {
        return Ad;
    }

    public void ShowBannerAd()
    {
        Debug.Log("AdMob: show banner");
    }

    public void HideBannerAd()
    {
        Debug.Log("AdMob: hide banner");
    }
}
