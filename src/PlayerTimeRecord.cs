/*
 * Tracks UTC timestamps for two timed free presents and for the last exit, which drives the
 * offline bonus. A present becomes available once the current time passes its stored next time.
 * Resetting a present moves that time forward by a configured number of hours from now.
 */
using Newtonsoft.Json;
using UnityEngine;

public class PlayerTimeRecord
{
    [JsonProperty] // 지급 다음 시간
    private System.DateTime NextPresentPlayerPoints = System.DateTime.UtcNow;

    /// <summary>
    /// Like the points time, this starts at the creation time, so a new record offers this present
    /// almost at once.
    /// </summary>
    [JsonProperty]
    private System.DateTime NextPresentPlayerFreeDiamond = System.DateTime.UtcNow;

    [JsonProperty] // 기준으로 보상 계산 간격
    private System.DateTime PlayerLastExitTime = System.DateTime.UtcNow;

    public bool IsPlayerPointsAvailable()
    {
        return IsPresentAvailable(NextPresentPlayerPoints);
    }

    public System.TimeSpan GetPlayerPointsRemain()
    {
        return GetPresentRemain(NextPresentPlayerPoints);
    }

    public void ResetPresentPlayerPoints()
    {
        ResetPresent(ref NextPresentPlayerPoints, ConstantVars.GetFreePointDelayHour,
            "-> Reset Present Next Present Player Points!");
    }

    public bool IsPlayerFreeDiamondAvailable()
    {
        return IsPresentAvailable(NextPresentPlayerFreeDiamond);
    }

    public System.TimeSpan GetPlayerFreeDiamondRemain()
    {
        return GetPresentRemain(NextPresentPlayerFreeDiamond);
    }

    public void ResetPresentFreeDiamond()
    {
        ResetPresent(ref NextPresentPlayerFreeDiamond, ConstantVars.GetFreeDiamondDeleyHour,
            "-> Reset Present Next Present Free Gacha !");
    }

    #region Present General

    /// <summary>
    /// Uses a strict comparison, so at the exact stored instant the present is not yet available.
    /// </summary>
    bool IsPresentAvailable(System.DateTime dateTime)
    {
        return System.DateTime.Compare(System.DateTime.UtcNow, dateTime) > 0;
    }

    /// <summary>
    /// The result is negative once the present is available.
    /// </summary>
    System.TimeSpan GetPresentRemain(System.DateTime dateTime)
    {
        return dateTime.Subtract(System.DateTime.UtcNow);
    }

    void ResetPresent(ref System.DateTime dateTime, float delayHour, string message)
    {
        dateTime = System.DateTime.UtcNow.AddHours(delayHour);
        Debug.Log(message);
    }

    #endregion // Present General


    #region OfflineBonus

    /// <summary>
    /// Elapsed minutes are clamped to 10..1440 and then divided by 10 with integer division. For
    /// example, 95 minutes gives 9, 5 minutes gives 1, and two days give 144.
    /// </summary>
    public int GetPlayerLastExitBonusRate()
    {
        var currentTime = System.DateTime.UtcNow;
        var result = currentTime.Subtract(PlayerLastExitTime);

        // 1~144
        var bonusRate = Mathf.Clamp((int) result.TotalMinutes, 10, 1440) / 10;
        Debug.Log("-> Player Last Exit Bonus Rate : " + bonusRate);
        return bonusRate;
    }

    /// <summary>
    /// Compares against PlayerLastExitTime, which OfflineBonusManager resets and saves on quit.
    /// </summary>
    public bool IsGetOfflineBonus()
    {
        return System.DateTime.Compare(System.DateTime.UtcNow,
            PlayerLastExitTime.AddHours(ConstantVars.GetPlayerLastExitCheckDelay)) > 0;
    }

    public void ResetPlayerLastExitUtcTime()
    {
        PlayerLastExitTime = System.DateTime.UtcNow;
        Debug.Log("-> Reset Player Last Exit Utc Time !");
    }

    #endregion
}
