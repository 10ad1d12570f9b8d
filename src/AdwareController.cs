/*
 * Shows ads through AdNetwork: Start sets consent from Game, shows the banner unless ads are
 * removed and re-sends consent whenever Game raises OnChangeGDPR.
 */
using UnityEngine;

public class AdwareController : MonoBehaviour
{
    public enum AdType
    {
        Interstitial,
        Video
    }

    public static AdwareController Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Start reads Game.Instance, so Game's Awake must already have run.
        AdNetwork.SetConsent(Game.Instance.AgreeGDPR);
        if (!Game.Instance.IsNoAds)
            AdNetwork.ShowBanner();

        Game.Instance.OnChangeGDPR += () => AdNetwork.SetConsent(Game.Instance.AgreeGDPR);
    }

    public void Show(AdType Type, System.Action<string> Callback = null)
    {
        // NoAds removes interstitials only; rewarded videos are still shown.
        if (Type == AdType.Interstitial && Game.Instance.IsNoAds)
            return;

        AdNetwork.ShowAd(Type == AdType.Video, Callback);
    }

    public void DestroyBanner()
    {
        AdNetwork.RemoveBanner();
    }
}
