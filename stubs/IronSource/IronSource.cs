// Stand-in for the ironSource ad network SDK (interstitials, rewarded videos, banner): nothing is
// fetched or drawn; shows happen at once and are recorded in IronSource.Shown.
using System.Collections.Generic;
using UnityEngine;

public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM
}

public static class IronSource
{
    // Plain statics with initializers: Engine.Reset re-runs them (no static readonly here).
    static bool _initialized = false;
    static bool _interstitialLoaded = false;
    static bool _bannerLoaded = false;

    static IronSourceBannerPosition _bannerPosition = IronSourceBannerPosition.BOTTOM;

    /// <summary>True while the banner is on screen.</summary>
    public static bool IsBannerShown = false;

    /// <summary>
    /// Test switch: the next rewarded video closes without its reward (cleared once used).
    /// </summary>
    public static bool NextRewardedVideoWithoutReward = false;

    /// <summary>
    /// What was shown, in order: "interstitial", "rewarded video: rewarded",
    /// "rewarded video: no reward", "banner shown", "banner hidden".
    /// </summary>
    public static List<string> Shown = new List<string>();

    public static event System.Action RewardedVideoRewarded = null;
    public static event System.Action RewardedVideoClosed = null;
    public static event System.Action InterstitialClosed = null;

    public static void Init(string appKey)
    {
        _initialized = true;
        Debug.Log("-> IronSource init: " + appKey);
    }

    #region Interstitial

    /// <summary>Loads at once once initialized.</summary>
    public static void LoadInterstitial()
    {
        _interstitialLoaded = _initialized;
    }

    public static bool IsInterstitialReady()
    {
        return _interstitialLoaded;
    }

    /// <summary>Shows the loaded interstitial, which closes at once; it must be loaded again.</summary>
    public static void ShowInterstitial()
    {
        if (!_interstitialLoaded)
        {
            Debug.Log("-> IronSource interstitial not ready");
            return;
        }
        _interstitialLoaded = false;
        Record("interstitial");
        if (InterstitialClosed != null)
        {
            InterstitialClosed();
        }
    }

    #endregion

    #region Rewarded video

    /// <summary>Always available once initialized.</summary>
    public static bool IsRewardedVideoAvailable()
    {
        return _initialized;
    }

    /// <summary>Reports the reward (unless the test switch is on), then closes.</summary>
    public static void ShowRewardedVideo()
    {
        if (!_initialized)
        {
            Debug.Log("-> IronSource rewarded video not available");
            return;
        }
        bool rewarded = !NextRewardedVideoWithoutReward;
        NextRewardedVideoWithoutReward = false;
        Record(rewarded ? "rewarded video: rewarded" : "rewarded video: no reward");
        if (rewarded && RewardedVideoRewarded != null)
        {
            RewardedVideoRewarded();
        }
        if (RewardedVideoClosed != null)
        {
            RewardedVideoClosed();
        }
    }

    #endregion

    #region Banner

    public static void LoadBanner(IronSourceBannerPosition position)
    {
        if (!_initialized)
        {
            return;
        }
        _bannerLoaded = true;
        _bannerPosition = position;
    }

    public static bool IsBannerLoaded()
    {
        return _bannerLoaded;
    }

    public static void DisplayBanner()
    {
        if (!_bannerLoaded || IsBannerShown)
        {
            return;
        }
        IsBannerShown = true;
        Record("banner shown");
        Debug.Log("-> IronSource banner at " + _bannerPosition);
    }

    public static void HideBanner()
    {
        if (!IsBannerShown)
        {
            return;
        }
        IsBannerShown = false;
        Record("banner hidden");
    }

    /// <summary>Removes the banner; it must be loaded again.</summary>
    public static void DestroyBanner()
    {
        HideBanner();
        _bannerLoaded = false;
    }

    #endregion

    static void Record(string what)
    {
        Shown.Add(what);
        Debug.Log("-> IronSource " + what);
    }
}
