/*
 * On start, shows the offline bonus panel if it is due; on quit, stamps the exit time and saves.
 */
using UnityEngine;

public class OfflineBonusManager : MonoBehaviour
{
    private void Start()
    {
        if (SaveManager.GetPlayerTimeRecord().IsGetOfflineBonus())
        {
            GameMediator.OfflineBonusController.ShowOfflineBonusPanel();
        }
    }

    private void OnApplicationQuit()
    {
        SaveManager.GetPlayerTimeRecord().ResetPlayerLastExitUtcTime();
        SaveManager.Save();
    }
}
