/*
 * Runtime debug panel for tuning gameplay constants and for testing ads and save data. Start
 * copies the cannon rates and ConstantVars tuning values into input fields. The Apply buttons
 * parse the fields back into the same cannon property entries and ConstantVars, and the custom
 * apply also rebuilds the main values of four power-up items for their current levels. While the
 * panel is enabled, a coroutine checks ad readiness every second and turns the ad buttons on or
 * off. Within this class, only HideDebugPanel calls SaveManager.Save, and it also refreshes the
 * top controller and deactivates the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPanelController : MonoBehaviour
{
    #region DebugPanel Button

    public CanvasScaler _canvasScaler;
    public Button _buttonInterstitialAd;
    public Button _buttonRewardedVideo;
    public Button _buttonShowBanner;
    public RectTransform _imageBanner;

    #endregion

    #region Value Text

    /// <summary>
    /// Shows a marker text when the rewarded-video callback registered in Start fires; nothing in
    /// this class clears it again.
    /// </summary>
    public Text _textGetRewarded;

    #endregion

    #region Value Inputfield

    /// <summary>
    /// Each cannon entry has three fields (power, count and interval rate), and both cannon methods
    /// look them up by fixed string keys such as CannonDefault. Those keys must be present in
    /// ConstantVars.CannonProperty.
    /// </summary>
    public InputField _cannonPowerRateDefault;
    public InputField _cannonCountRateDefault;
    public InputField _cannonIntervalRateDefault;
    public InputField _cannonPowerRateBomb;
    public InputField _cannonCountRateBomb;
    public InputField _cannonIntervalRateBomb;
    public InputField _cannonPowerRatePower;
    public InputField _cannonCountRatePower;
    public InputField _cannonIntervalRatePower;
    public InputField _cannonPowerRateLaser;
    public InputField _cannonCountRateLaser;
    public InputField _cannonIntervalRateLaser;
    public InputField _cannonPowerRateMachineGun;
    public InputField _cannonCountRateMachineGun;
    public InputField _cannonIntervalRateMachineGun;
    public InputField _cannonPowerRateSPC;
    public InputField _cannonCountRateSPC;
    public InputField _cannonIntervalRateSPC;
    public InputField _cannonPowerRateLMG;
    public InputField _cannonCountRateLMG;
    public InputField _cannonIntervalRateLMG;

    /// <summary>
    /// Inputs for ConstantVars values. FreeDiamondCount, GachaPointBase and
    /// GachaDiamondDiamondPrice are parsed with int.Parse and the rest with float.Parse, so a
    /// decimal such as 1.5 in one of those three fields throws.
    /// </summary>
    public InputField _getFreePointDelayHour;
    public InputField _getFreeDiamondDeleyHour;
    public InputField _getFreeDiamondCount;
    public InputField _gachaPointBase;
    public InputField _gachaDiamondDiamondPrice;
    public InputField _offlineBonusPointBase;
    public InputField _playerBonusPointBase;
    public InputField _levelUpBallPowerBase;
    public InputField _levelUpBallPowerStep;
    public InputField _levelUpBallCountBase;
    public InputField _levelUpBallCountStep;
    public InputField _levelUpBallSpeedStep;
    public InputField _levelUpOfflineEarningsStep;

    #endregion

    #region DebugPanel View Flow

    /// <summary>
    /// Fills the fields through ToString, which formats with the current culture, the same culture
    /// float.Parse uses when SetDebugCannonView reads the text back.
    /// </summary>
    private void InitDebugCannonView()
    {
        var cannonProperty = ConstantVars.CannonProperty;
        _cannonPowerRateDefault.text = cannonProperty["CannonDefault"]._BasePowerRate.ToString();
        _cannonCountRateDefault.text = cannonProperty["CannonDefault"]._BaseCountRate.ToString();
        _cannonIntervalRateDefault.text = cannonProperty["CannonDefault"]._BaseIntervalRate.ToString();
        _cannonPowerRateBomb.text = cannonProperty["CannonBomb"]._BasePowerRate.ToString();
        _cannonCountRateBomb.text = cannonProperty["CannonBomb"]._BaseCountRate.ToString();
        _cannonIntervalRateBomb.text = cannonProperty["CannonBomb"]._BaseIntervalRate.ToString();
        _cannonPowerRatePower.text = cannonProperty["CannonPower"]._BasePowerRate.ToString();
        _cannonCountRatePower.text = cannonProperty["CannonPower"]._BaseCountRate.ToString();
        _cannonIntervalRatePower.text = cannonProperty["CannonPower"]._BaseIntervalRate.ToString();
        _cannonPowerRateLaser.text = cannonProperty["CannonLaser"]._BasePowerRate.ToString();
        _cannonCountRateLaser.text = cannonProperty["CannonLaser"]._BaseCountRate.ToString();
        _cannonIntervalRateLaser.text = cannonProperty["CannonLaser"]._BaseIntervalRate.ToString();
        _cannonPowerRateMachineGun.text = cannonProperty["CannonMachineGun"]._BasePowerRate.ToString();
        _cannonCountRateMachineGun.text = cannonProperty["CannonMachineGun"]._BaseCountRate.ToString();
        _cannonIntervalRateMachineGun.text = cannonProperty["CannonMachineGun"]._BaseIntervalRate.ToString();
        _cannonPowerRateSPC.text = cannonProperty["CannonSPC"]._BasePowerRate.ToString();
        _cannonCountRateSPC.text = cannonProperty["CannonSPC"]._BaseCountRate.ToString();
        _cannonIntervalRateSPC.text = cannonProperty["CannonSPC"]._BaseIntervalRate.ToString();
        _cannonPowerRateLMG.text = cannonProperty["CannonLMG"]._BasePowerRate.ToString();
        _cannonCountRateLMG.text = cannonProperty["CannonLMG"]._BaseCountRate.ToString();
        _cannonIntervalRateLMG.text = cannonProperty["CannonLMG"]._BaseIntervalRate.ToString();
    }

    /// <summary>
    /// Parses all 21 cannon fields and writes them into the entries returned by
    /// ConstantVars.CannonProperty. The assignments run in order, so if one field fails to parse,
    /// the entries before it keep their new values and the entries after it stay unchanged.
    /// </summary>
    private void SetDebugCannonView()
    {
        var cannonProperty = ConstantVars.CannonProperty;
        cannonProperty["CannonDefault"]._BasePowerRate = float.Parse(_cannonPowerRateDefault.text);
        cannonProperty["CannonDefault"]._BaseCountRate = float.Parse(_cannonCountRateDefault.text);
        cannonProperty["CannonDefault"]._BaseIntervalRate = float.Parse(_cannonIntervalRateDefault.text);
        cannonProperty["CannonBomb"]._BasePowerRate = float.Parse(_cannonPowerRateBomb.text);
        cannonProperty["CannonBomb"]._BaseCountRate = float.Parse(_cannonCountRateBomb.text);
        cannonProperty["CannonBomb"]._BaseIntervalRate = float.Parse(_cannonIntervalRateBomb.text);
        cannonProperty["CannonPower"]._BasePowerRate = float.Parse(_cannonPowerRatePower.text);
        cannonProperty["CannonPower"]._BaseCountRate = float.Parse(_cannonCountRatePower.text);
        cannonProperty["CannonPower"]._BaseIntervalRate = float.Parse(_cannonIntervalRatePower.text);
        cannonProperty["CannonLaser"]._BasePowerRate = float.Parse(_cannonPowerRateLaser.text);
        cannonProperty["CannonLaser"]._BaseCountRate = float.Parse(_cannonCountRateLaser.text);
        cannonProperty["CannonLaser"]._BaseIntervalRate = float.Parse(_cannonIntervalRateLaser.text);
        cannonProperty["CannonMachineGun"]._BasePowerRate = float.Parse(_cannonPowerRateMachineGun.text);
        cannonProperty["CannonMachineGun"]._BaseCountRate = float.Parse(_cannonCountRateMachineGun.text);
        cannonProperty["CannonMachineGun"]._BaseIntervalRate = float.Parse(_cannonIntervalRateMachineGun.text);
        cannonProperty["CannonSPC"]._BasePowerRate = float.Parse(_cannonPowerRateSPC.text);
        cannonProperty["CannonSPC"]._BaseCountRate = float.Parse(_cannonCountRateSPC.text);
        cannonProperty["CannonSPC"]._BaseIntervalRate = float.Parse(_cannonIntervalRateSPC.text);
        cannonProperty["CannonLMG"]._BasePowerRate = float.Parse(_cannonPowerRateLMG.text);
        cannonProperty["CannonLMG"]._BaseCountRate = float.Parse(_cannonCountRateLMG.text);
        cannonProperty["CannonLMG"]._BaseIntervalRate = float.Parse(_cannonIntervalRateLMG.text);
    }

    /// <summary>
    /// Called only from Start, which runs once per component, so reopening the panel shows the last
    /// text in the fields and does not re-read ConstantVars.
    /// </summary>
    private void InitDebugCustomView()
    {
        _getFreePointDelayHour.text = ConstantVars.GetFreePointDelayHour.ToString();
        _getFreeDiamondDeleyHour.text = ConstantVars.GetFreeDiamondDeleyHour.ToString();
        _getFreeDiamondCount.text = ConstantVars.FreeDiamondCount.ToString();
        _gachaPointBase.text = ConstantVars.GachaPointBase.ToString();
        _gachaDiamondDiamondPrice.text = ConstantVars.GachaDiamondDiamondPrice.ToString();
        _offlineBonusPointBase.text = ConstantVars.OfflineBonusPointBase.ToString();
        _playerBonusPointBase.text = ConstantVars.PlayerBonusPointBase.ToString();
        _levelUpBallPowerBase.text = ConstantVars.LevelUpBallPowerBase.ToString();
        _levelUpBallPowerStep.text = ConstantVars.LevelUpBallPowerStep.ToString();
        _levelUpBallCountBase.text = ConstantVars.LevelUpBallCountBase.ToString();
        _levelUpBallCountStep.text = ConstantVars.LevelUpBallCountStep.ToString();
        _levelUpBallSpeedStep.text = ConstantVars.LevelUpBallSpeedStep.ToString();
        _levelUpOfflineEarningsStep.text = ConstantVars.LevelUpOfflineEarningsStep.ToString();
    }

    /// <summary>
    /// Writes every parsed field into ConstantVars first, then passes the new level-up base and
    /// step to each power-up item so that its MainValue matches the new constants at its current
    /// level.
    /// </summary>
    private void SetDebugCustomView()
    {
        ConstantVars.GetFreePointDelayHour = float.Parse(_getFreePointDelayHour.text);
        ConstantVars.GetFreeDiamondDeleyHour = float.Parse(_getFreeDiamondDeleyHour.text);
        ConstantVars.FreeDiamondCount = int.Parse(_getFreeDiamondCount.text);
        ConstantVars.GachaPointBase = int.Parse(_gachaPointBase.text);
        ConstantVars.GachaDiamondDiamondPrice = int.Parse(_gachaDiamondDiamondPrice.text);
        ConstantVars.OfflineBonusPointBase = float.Parse(_offlineBonusPointBase.text);
        ConstantVars.PlayerBonusPointBase = float.Parse(_playerBonusPointBase.text);

        ConstantVars.LevelUpBallPowerBase = float.Parse(_levelUpBallPowerBase.text);
        ConstantVars.LevelUpBallPowerStep = float.Parse(_levelUpBallPowerStep.text);
        ConstantVars.LevelUpBallCountBase = float.Parse(_levelUpBallCountBase.text);
        ConstantVars.LevelUpBallCountStep = float.Parse(_levelUpBallCountStep.text);
        ConstantVars.LevelUpBallSpeedStep = float.Parse(_levelUpBallSpeedStep.text);
        ConstantVars.LevelUpOfflineEarningsStep = float.Parse(_levelUpOfflineEarningsStep.text);

        // SetBaseMainValue adds the step once for each level above 1; for example, BallPower at
        // level 3 with base 10 and step 2 becomes 14.
        SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.BallPower).SetBaseMainValue(ConstantVars.LevelUpBallPowerBase, ConstantVars.LevelUpBallPowerStep);
        SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.BallCount).SetBaseMainValue(ConstantVars.LevelUpBallCountBase, ConstantVars.LevelUpBallCountStep);
        // Ball speed and offline earnings keep a fixed base of 1, as in the PlayerAssets
        // constructor, and only their step comes from the panel.
        SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.BallSpeed).SetBaseMainValue(1, ConstantVars.LevelUpBallSpeedStep);
        SaveManager.GetPowerUpItem(PowerUpItem.PowerUpItemType.OfflineEarnings).SetBaseMainValue(1, ConstantVars.LevelUpOfflineEarningsStep);
    }
    #endregion

    #region MonoBehaviour

    /// <summary>
    /// Stops all running coroutines before starting a new CheckAdReady chain, so enabling the panel
    /// again does not leave two polling loops running.
    /// </summary>
    private void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(CheckAdReady());
    }

    private void Start()
    {
        // Init Cannon Views
        InitDebugCannonView();
        InitDebugCustomView();
        // Registered once here, because Start runs only the first time the component is enabled.
        IronSourceManager.SetEventOnRewardedVideoGetRewarded(OnRewardedVideoGetRewarded);
    }

    #endregion

    #region Ad Check

    /// <summary>
    /// After one second, sets each ad button's interactable flag from IronSourceManager and then
    /// starts a new copy of itself. The check therefore repeats every second until the coroutines
    /// are stopped or the object is deactivated.
    /// </summary>
    System.Collections.IEnumerator CheckAdReady()
    {
        yield return new WaitForSeconds(1);
        _buttonInterstitialAd.interactable = IronSourceManager.IsInterstitialReady();
        _buttonRewardedVideo.interactable = IronSourceManager.IsRewardedVideoReady();
        _buttonShowBanner.interactable = IronSourceManager.IsBannerLoaded();
        StartCoroutine(CheckAdReady());
    }
    #endregion
    #region Button Click

    public void OnButtonSendTestTenjinPurchased_Click()
    {
        Debug.Log("-> Send Test Tenjin Purchased !");
        TenjinManager.SendTestEventPurchased();
    }


    public void OnButtonClearSaveData_Click()
    {
        SaveManager.Clear();
        GameMediator.TopController.RefreshAll();
    }

    public void OnButtonGetPointDiamond_Click()
    {
        // Grants fixed amounts: 1000 diamonds and one billion points. The points are cast to
        // CustomInteger, the type PlayerAssets stores points as.
        SaveManager.AttachPlayerDiamond(1000);
        SaveManager.AttachPlayerPoint((CustomInteger)1000000000);
    }

    public void ShowDebugPanel()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Public entry points for the private Set methods; neither of them calls SaveManager.Save.
    /// </summary>
    public void ApplyCannonView()
    {
        SetDebugCannonView();
    }

    public void ApplyCustomView()
    {
        SetDebugCustomView();
    }

    /// <summary>
    /// Saves before refreshing. Deactivating the object afterwards also stops the CheckAdReady
    /// chain, because Unity stops coroutines on inactive objects.
    /// </summary>
    public void HideDebugPanel()
    {
        SaveManager.Save();
        GameMediator.TopController.RefreshAll();
        gameObject.SetActive(false);
    }
    #endregion

    #region Ad Debug
    public void OnButtonDisableAd_Click()
    {
        IronSourceManager.DisableAd();
    }

    public void OnButtonShowInterstitial_Click()
    {
        IronSourceManager.ShowInterstitial();
    }

    public void OnButtonShowRewardedVideo_Click()
    {
        IronSourceManager.ShowRewardedVideo();
    }

    /// <summary>
    /// Only updates the label; it grants nothing itself.
    /// </summary>
    void OnRewardedVideoGetRewarded()
    {
        _textGetRewarded.text = "GetReward!";
    }

    public void OnButtonShowBanner_Click()
    {
        IronSourceManager.ShowBanner();
    }

    public void OnButtonHideBanner_Click()
    {
        IronSourceManager.HideBanner();
    }
    #endregion
}
