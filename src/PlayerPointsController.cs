/*
 * Opening the panel immediately credits a reward, equal to the maximum ball power times
 * ConstantVars.PlayerBonusPointBase. It then resets the reward timer, saves, and shows the amount
 * credited.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerPointsView))]
public class PlayerPointsController : MonoBehaviour
{
    private PlayerPointsView _playerPointsView;
    
    private void Awake()
    {
        _playerPointsView = GetComponent<PlayerPointsView>();
    }
    
    public void ShowPanelPlayerPoints()
    {
        gameObject.SetActive(true);
        OnGetPlayerPoints();
    }

    public void HidePlayerPointsView()
    {
        gameObject.SetActive(false);
    }

    private void OnGetPlayerPoints()
    {
        CustomInteger addPoint = SaveManager.GetPlayerMaxBallPower() * ConstantVars.PlayerBonusPointBase;
        SaveManager.AttachPlayerPoint(addPoint);
        
        // Reset before saving, so the credited points and the restarted timer are stored together.
        SaveManager.GetPlayerTimeRecord().ResetPresentPlayerPoints();
        SaveManager.Save();
        
        _playerPointsView.RefreshTextPoints(addPoint);
    }
}
