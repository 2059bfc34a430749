/// <summary>
/// The game's face over the ironSource SDK. Callbacks are kept until replaced (null clears one).
/// Once ads are disabled (No Ads bought), interstitials and the banner stay off; rewarded videos
/// stay on, since the player asks for them.
/// </summary>
public static class IronSourceManager
{
    // ironSource app key.
    const string APP_KEY = "YOUR_IRONSOURCE_APP_KEY";

    static bool _isAdDisabled = false;
    static bool _isRewardedVideoGetRewarded = false;

    static System.Action _eventOnRewardedVideoGetRewarded = null;
    static System.Action _eventOnRewardedVideoClosed = null;
    static System.Action _eventOnInterstitialClosed = null;

    #region Init

    public static void Init(bool isNoAds)
    {
        _isAdDisabled = isNoAds;

        // Removed first so a second Init never doubles the handlers.
        IronSource.RewardedVideoRewarded -= OnRewardedVideoRewarded;
        IronSource.RewardedVideoClosed -= OnRewardedVideoClosed;
        IronSource.InterstitialClosed -= OnInterstitialClosed;
        IronSource.RewardedVideoRewarded += OnRewardedVideoRewarded;
        IronSource.RewardedVideoClosed += OnRewardedVideoClosed;
        IronSource.InterstitialClosed += OnInterstitialClosed;

        IronSource.Init(APP_KEY);
    }

    /// <summary>
    /// Interstitials and the banner are off from now on; the banner goes away at once.
    /// </summary>
    public static void DisableAd()
    {
        _isAdDisabled = true;
        IronSource.DestroyBanner();
    }

    #endregion

    #region Interstitial

    public static void LoadInterstitial()
    {
        if (_isAdDisabled)
        {
            return;
        }
        IronSource.LoadInterstitial();
    }

    public static bool IsInterstitialReady()
    {
        return !_isAdDisabled && IronSource.IsInterstitialReady();
    }

    /// <summary>
    /// Does nothing when none is ready. The closed callback runs when it closes, then the next one
    /// is loaded.
    /// </summary>
    public static void ShowInterstitial()
    {
        if (!IsInterstitialReady())
        {
            return;
        }
        IronSource.ShowInterstitial();
    }

    public static void SetEventOnInterstitialClosed(System.Action callback)
    {
        _eventOnInterstitialClosed = callback;
    }

    static void OnInterstitialClosed()
    {
        if (_eventOnInterstitialClosed != null)
        {
            _eventOnInterstitialClosed();
        }
        LoadInterstitial();
    }

    #endregion

    #region Rewarded Video

    public static bool IsRewardedVideoReady()
    {
        return IronSource.IsRewardedVideoAvailable();
    }

    /// <summary>
    /// The rewarded flag is cleared first, so after the video closes it tells whether this one
    /// gave its reward.
    /// </summary>
    public static void ShowRewardedVideo()
    {
        _isRewardedVideoGetRewarded = false;
        IronSource.ShowRewardedVideo();
    }

    public static bool IsRewardedVideoGetRewarded()
    {
        return _isRewardedVideoGetRewarded;
    }

    public static void SetEventOnRewardedVideoGetRewarded(System.Action callback)
    {
        _eventOnRewardedVideoGetRewarded = callback;
    }

    public static void SetEventOnRewardedVideoClosed(System.Action callback)
    {
        _eventOnRewardedVideoClosed = callback;
    }

    static void OnRewardedVideoRewarded()
    {
        _isRewardedVideoGetRewarded = true;
        if (_eventOnRewardedVideoGetRewarded != null)
        {
            _eventOnRewardedVideoGetRewarded();
        }
    }

    static void OnRewardedVideoClosed()
    {
        if (_eventOnRewardedVideoClosed != null)
        {
            _eventOnRewardedVideoClosed();
        }
    }

    #endregion

    #region Banner

    public static void LoadBanner(IronSourceBannerPosition position)
    {
        if (_isAdDisabled)
        {
            return;
        }
        IronSource.LoadBanner(position);
    }

    public static bool IsBannerLoaded()
    {
        return !_isAdDisabled && IronSource.IsBannerLoaded();
    }

    public static void ShowBanner()
    {
        if (_isAdDisabled)
        {
            return;
        }
        IronSource.DisplayBanner();
    }

    public static void HideBanner()
    {
        IronSource.HideBanner();
    }

    #endregion
}
