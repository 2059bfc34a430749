using System.Collections.Generic;

/// <summary>
/// Tuning values of the top page, gacha and offline bonus. They are plain settable statics so the
/// debug panel can show and change them while the game runs; changes are not saved.
/// </summary>
public static class ConstantVars
{
    #region Timers (hours)

    /// <summary>
    /// Wait before the next free points video: 0.05 hours is 3 minutes.
    /// </summary>
    public static float GetFreePointDelayHour = 0.05f;

    /// <summary>
    /// Wait before the next free gems video on the gacha page.
    /// </summary>
    public static float GetFreeDiamondDeleyHour = 0.05f;

    /// <summary>
    /// Time away before the offline bonus shows on the next start: 0.001 hours is 3.6 seconds.
    /// </summary>
    public static float GetPlayerLastExitCheckDelay = 0.001f;

    #endregion

    #region Gacha

    /// <summary>
    /// Gems given by the free gems video; one video pays for one draw.
    /// </summary>
    public static int FreeDiamondCount = 20;

    public static int GachaDiamondDiamondPrice = 20;

    /// <summary>
    /// A points prize is the ball power level times this.
    /// </summary>
    public static int GachaPointBase = 100;

    #endregion

    #region Bonus points

    /// <summary>
    /// Multiplied by the offline earnings value, the max ball power and the time-away rate.
    /// </summary>
    public static float OfflineBonusPointBase = 10f;

    /// <summary>
    /// The free points video gives the max ball power times this.
    /// </summary>
    public static float PlayerBonusPointBase = 50f;

    #endregion

    #region Level up

    public static float LevelUpBallPowerBase = 1f;
    public static float LevelUpBallPowerStep = 1f;
    public static float LevelUpBallCountBase = 3f;
    public static float LevelUpBallCountStep = 1f;
    public static float LevelUpBallSpeedStep = 0.05f;
    public static float LevelUpOfflineEarningsStep = 0.1f;

    /// <summary>
    /// Cost growth per level: power and offline earnings use x1.3, count and speed x1.9.
    /// </summary>
    public static float LevelUpPointIncreaseStep13 = 1.3f;
    public static float LevelUpPointIncreaseStep19 = 1.9f;

    #endregion

    /// <summary>
    /// Cannon rates by cannon id, read from the item data on first use and kept, so the debug
    /// panel's edits last for the session.
    /// </summary>
    public static Dictionary<string, CannonProperty> CannonProperty
    {
        get
        {
            if (_cannonProperty == null)
            {
                _cannonProperty = ItemFactory.GetCannonsProperty();
            }
            return _cannonProperty;
        }
    }

    private static Dictionary<string, CannonProperty> _cannonProperty;
}
