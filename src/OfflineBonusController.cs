/*
 * Runs the offline-earnings panel. Showing it computes the bonus once and keeps it in
 * _currentFullBonus. Either claim button then credits that value, single or doubled, and saves.
 * The 2x path credits only when the ad service reports a rewarded video, and the panel closes
 * immediately on both paths.
 */
using UnityEngine;

[RequireComponent(typeof(OfflineBonusView))]
public class OfflineBonusController : MonoBehaviour
{
    private OfflineBonusView _offlineBonusView;
    
    private void Awake()
    {
        _offlineBonusView = GetComponent<OfflineBonusView>();
    }

    private CustomInteger _currentFullBonus;
    
    public void ShowOfflineBonusPanel()
    {
        gameObject.SetActive(true);

        // Stored at show time, so the amount credited is the one displayed.
        _currentFullBonus = GetFullOfflineBonus();
        _offlineBonusView.RefreshTextGetPoints(_currentFullBonus);
    }

    public void GetOfflinePoints1x()
    {
        GetRewarded(1);
        HideOfflineBonusPanel();
    }

    public void GetOfflinePoints2x()
    {
        IronSourceManager.SetEventOnRewardedVideoGetRewarded(() => {
            GetRewarded(2);
        });
        
        IronSourceManager.ShowRewardedVideo();
        HideOfflineBonusPanel();
    }

    private void GetRewarded(float rate)
    {
        SaveManager.AttachPlayerPoint(_currentFullBonus * rate);
        SaveManager.Save();
        GameMediator.TopController.RefreshAll();
        // Cleared after crediting.
        _currentFullBonus = null;
    }

    private void HideOfflineBonusPanel()
    {
        gameObject.SetActive(false);
    }

    private CustomInteger GetFullOfflineBonus()
    {
        // e.g. a base of 100 and a rate of 1.25 give CeilToInt(125) = 125. That value is then
        // multiplied by the maximum ball power and by the last-exit rate.
        int bonusSeed = Mathf.CeilToInt(ConstantVars.OfflineBonusPointBase * SaveManager.GetCurrentOfflineBonusRate());
        CustomInteger fullBonus = new CustomInteger(bonusSeed);
        fullBonus *= SaveManager.GetPlayerMaxBallPower();
        fullBonus *= (CustomInteger)SaveManager.GetPlayerTimeRecord().GetPlayerLastExitBonusRate();

        return fullBonus;
    }
}
