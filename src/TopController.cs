/*
 * Drives the top menu: settings toggles, power-up purchases, and the shop and reward-video
 * buttons. It keeps the menu in step with saved data. RefreshAll is the single redraw path; it is
 * rerun after any change to points, levels or settings, and other controllers such as the offline
 * bonus one call it too. Two self-restarting coroutines refresh the reward and free-diamond timers
 * once a second. StartRefreshTimeCounter stops and restarts both, so a restart leaves no duplicate
 * loops.
 */
using System.Collections;
using TapticPlugin;
using UnityEngine;
using UnityMyIAP;

[RequireComponent(typeof(TopView))]
public class TopController : MonoBehaviour
{
    private TopView _topView;

    private void Awake()
    {
        _topView = GetComponent<TopView>();
    }

    private void Start()
    {
        RefreshAll();
    }

    private void OnEnable()
    {
        // Deactivating the GameObject stops its coroutines, so the timers are restarted on every
        // enable.
        StartRefreshTimeCounter();
    }

    public void StartRefreshTimeCounter()
    {
        // Without this, each call would add another pair of loops alongside the old ones.
        StopAllCoroutines();
        StartCoroutine(RefreshPresentPlayerPoints());
        StartCoroutine(RefreshPresentPlayerFreeDiamond());
    }

    private IEnumerator RefreshPresentPlayerPoints()
    {
        // A ready reward shows the button's ready state; otherwise the remaining time is shown.
        if (SaveManager.GetPlayerTimeRecord().IsPlayerPointsAvailable())
        {
            _topView.RefreshPresentPlayerPoints(true);
        }
        else
        {
            _topView.RefreshPresentPlayerPoints(SaveManager.GetPlayerTimeRecord().GetPlayerPointsRemain());
        }
        yield return new WaitForSeconds(1);
        // Each pass starts a fresh copy of itself after one second, so StopAllCoroutines ends the
        // chain.
        StartCoroutine(RefreshPresentPlayerPoints());
    }

    private IEnumerator RefreshPresentPlayerFreeDiamond()
    {
        GameMediator.GachaController.RefreshPresentPlayerFreeDiamond();
        yield return new WaitForSeconds(1);
        StartCoroutine(RefreshPresentPlayerFreeDiamond());
    }

    public void OnButtonShowShopPanel_Click()
    {
        GameMediator.ShopController.ShowShop();
    }
	
    public void OnButtonShowPanelSettings_Click()
    {
        _topView.ShowHidePanelSettings(false);
    }
    public void OnButtonRestorePurchase_Click()
    {
        Debug.Log("-> Restore Purchase !");
        IAPManager.RestorePurchases();
    }
    public void OnButtonIsTaptic_Click()
    {
        // Flips the setting, then redraws the toggle from the new value.
        EnvironmentManager.IsTapticEnable = !EnvironmentManager.IsTapticEnable ;
        _topView.RefreshIsTaptic(EnvironmentManager.IsTapticEnable);
        
        EnvironmentManager.LaunchTapticImpact(ImpactFeedback.Medium);
    }
    public void OnButtonIsAudioSE_Click()
    {
        // audioMute is the new mute state, and the button gets its inverse because it shows
        // whether sound is on, e.g. unmuted becomes muted and the button shows off.
        bool audioMute = !EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.SE);
        EnvironmentManager.SetAudioMute(EnvironmentManager.AudioType.SE, audioMute);
        _topView.RefreshIsAudioSE(!audioMute);
        EnvironmentManager.PlayAudio(EnvironmentManager.AudioType.SE, EnvironmentManager.AudioClipItem.COMMON_BUTTON);
    }
    public void OnButtonPurchaseNoAds_Click()
    {
        IAPManager.PurchaseNonConsumableProduct(IAPShoppingCart.NonConsumableProduct.No_Ads);
    }
    public void OnButtonGetPlayerPoints_Click()
    {
        // The reward callback is registered before the ad is shown, so OnGetPlayerPoints runs only
        // when the ad service reports a reward.
        IronSourceManager.SetEventOnRewardedVideoGetRewarded(OnGetPlayerPoints);
        
        IronSourceManager.ShowRewardedVideo();
    }

    private void OnGetPlayerPoints()
    {
        GameMediator.PlayerPointsController.ShowPanelPlayerPoints();
        
        // Claiming resets the reward timer, so the counters restart to show the new wait at once,
        // and the menu redraws with the new points.
        StartRefreshTimeCounter();
        RefreshAll();
    }

    /// <summary>
    /// Each power-up passes its own value step and price-growth step: BallPower and OfflineEarnings
    /// use Step13, while BallCount and BallSpeed use Step19.
    /// </summary>
    public void OnButtonLevelUpBallPower_Click()
    {
        LevelUpItem(SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.BallPower),
            ConstantVars.LevelUpBallPowerStep, ConstantVars.LevelUpPointIncreaseStep13);
    }

    public void OnButtonLevelUpBallCount_Click()
    {
        LevelUpItem(SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.BallCount),
            ConstantVars.LevelUpBallCountStep, ConstantVars.LevelUpPointIncreaseStep19);
    }
    public void OnButtonLevelUpBallSpeed_Click()
    {
        LevelUpItem(SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.BallSpeed),
            ConstantVars.LevelUpBallSpeedStep, ConstantVars.LevelUpPointIncreaseStep19);
    }
    public void OnButtonLevelUpOfflineBonus_Click()
    {
        LevelUpItem(SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.OfflineEarnings),
            ConstantVars.LevelUpOfflineEarningsStep, ConstantVars.LevelUpPointIncreaseStep13);
    }

    /// <summary>
    /// Prepares the top view for play, then hands off to GameManager.
    /// </summary>
    public void OnButtonGameStart_Click()
    {
        _topView.ShowHidePanelSettings(true);
        _topView.RefreshButtonDebug(false);
        _topView.ShowEndTopPageAnimation();
        _topView.RefreshBallCount();
        GameMediator.GameManager.GameStartClick();
    }

    private void LevelUpItem(PowerUpItem item, float valueStep, float levelUpPointIncreaseStep)
    {
        // The price is read before LevelUp, so the charge is the price shown on the button.
        // Affordability isn't checked here; RefreshItem disables the row when points are short.
        SaveManager.AttachPlayerPoint(-(item.NextLevelUpPoint));
        item.LevelUp(valueStep, levelUpPointIncreaseStep);
        RefreshAll();
        SaveManager.Save();
    }

    public void RefreshAll()
    {
        RefreshPlayerAssets();
        RefreshEnvironmentSettingButtons();
        RefreshAllPowerItems();
    }
	
    public void RefreshPlayerAssets()
    {
        GameMediator.CommonController.RefreshPlayerAssets(true);
        GameMediator.CommonController.RefreshPlayerAvatarCannon();
        _topView.RefreshButtonNoAds(SaveManager.IsPurchasedNoAds());
    }

    public void RefreshEnvironmentSettingButtons()
    {
        _topView.RefreshIsAudioSE(!EnvironmentManager.IsAudioMute(EnvironmentManager.AudioType.SE));
        _topView.RefreshIsTaptic(EnvironmentManager.IsTapticEnable);
    }

    public void RefreshAllPowerItems()
    {
        // Each row pairs the item's saved level data with its current effective value and the
        // TopView method that draws it.
        RefreshItem(GetPowerUpItem(PowerUpItem.PowerUpItemType.BallPower),
            SaveManager.GetCurrentBallPower(), _topView.RefreshPowerItemBallPower);
        RefreshItem(GetPowerUpItem(PowerUpItem.PowerUpItemType.BallCount),
            SaveManager.GetCurrentBallCount(), _topView.RefreshPowerItemBallCount);
        RefreshItem(GetPowerUpItem(PowerUpItem.PowerUpItemType.BallSpeed),
            SaveManager.GetCurrentBallSpeedRate(), _topView.RefreshPowerItemBallSpeed);
        RefreshItem(GetPowerUpItem(PowerUpItem.PowerUpItemType.OfflineEarnings),
            SaveManager.GetCurrentOfflineBonusRate(), _topView.RefreshPowerItemOfflineBonus);
    }

    PowerUpItem GetPowerUpItem(PowerUpItem.PowerUpItemType type)
    {
        return SaveManager.GetPowerUpItem(type);
    }

    void RefreshItem(PowerUpItem item,
        float fullValue, System.Action<bool, float, int, CustomInteger> customFunc)
    {
        CustomInteger currentPlayerPoint = SaveManager.GetPlayerPoint();
        CustomInteger nextLevelUpPoint = item.NextLevelUpPoint;
        // A row is disabled at max level or when points are below the price, e.g. 900 points
        // against a cost of 1,000.
        bool isNotActive = item.IsMaxLevel() || currentPlayerPoint < nextLevelUpPoint;

        customFunc.Invoke(isNotActive, fullValue, item.Level, nextLevelUpPoint);
    }

    public void ShowHideTopPage(bool state)
    {
        // Redraws only when showing, and the debug button is re-enabled in both cases.
        if(state) RefreshAll();
        _topView.RefreshButtonDebug(true);
        _topView.ShowHideTopPage(state);
    }
}
