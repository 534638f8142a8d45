// Stand-in for the game's ad service (ManagerAds, the wrapper around the ad networks). No ad is
// shown: the banner is a flag, an interstitial only reports whether it would be shown, a rewarded
// video completes at once with success. RemoveAds() is kept in PlayerPrefs ("RemoveAds" = 1); after
// it CanShowAds() is false and banners and interstitials are no longer shown (rewarded videos still are).
// Host-readable: IsShowBanner(). Engine.Reset() drops the instance.
using System;
using UnityEngine;

public class ManagerAds
{
    private const string RemoveAdsKey = "RemoveAds";
    private static ManagerAds ins;
    private bool banner;

    public static ManagerAds Ins => ins ??= new ManagerAds();
    internal static void ResetService() => ins = null;

    public bool CanShowAds() => PlayerPrefs.GetInt(RemoveAdsKey, 0) == 0;

    public void RemoveAds()
    {
        PlayerPrefs.SetInt(RemoveAdsKey, 1);
        banner = false;
    }

    public void ShowBanner() => banner = CanShowAds();
    public void HideBanner() => banner = false;
    public bool IsShowBanner() => banner;

    /// <summary>onClosed (may be null) gets whether an ad was shown.</summary>
    public void ShowInterstitial(Action<bool> onClosed)
    {
        bool shown = CanShowAds();
        onClosed?.Invoke(shown);
    }

    public void ShowRewardedVideo(Action<bool> onComplete)
    {
        onComplete?.Invoke(true);
    }
}
