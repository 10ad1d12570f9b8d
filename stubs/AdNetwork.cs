// Stand-in for the ad network's SDK: a consent flag, a banner, and ads that report "show" then "hide".
using UnityEngine;

public static class AdNetwork
{
    public static bool Consent { get; private set; }
    public static bool BannerShown { get; private set; }

    public static void SetConsent(bool Agree)
    {
        Consent = Agree;
        Debug.Log("ads: consent " + (Agree ? "given" : "refused"));
    }

    public static void ShowBanner()
    {
        BannerShown = true;
        Debug.Log("ads: banner shown");
    }

    public static void RemoveBanner()
    {
        BannerShown = false;
        Debug.Log("ads: banner removed");
    }

    public static void ShowAd(bool Rewarded, System.Action<string> Callback)
    {
        Debug.Log(Rewarded ? "ads: rewarded video shown and closed" : "ads: interstitial shown and closed");
        if (Callback != null)
        {
            Callback("show");
            Callback("hide");
        }
    }
}
