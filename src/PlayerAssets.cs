/*
 * Serializable record of player currency, progress and power-ups. The integer values live in
 * private JSON fields only in the form produced by PlayerPrefsX.FastMask. The public properties
 * unmask on read and mask on write, so callers work with plain numbers while the JSON holds the
 * masked ones. Points are stored as the string form of a CustomInteger.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class PlayerAssets
{
    /// <summary>
    /// Saved together with the other fields; the constructor fills it with four default entries.
    /// </summary>
    [JsonProperty] public Dictionary<PowerUpItem.PowerUpItemType, PowerUpItem> PowerUpItems { get; private set; }

    public PlayerAssets()
    {
        PlayerPoint = new CustomInteger(0);
        PlayerDiamond = 0;
        PlayerGamingPresentLevel = 1;
        PlayerGamingPresentLevelExp = 0;
        PlayerIsBuyNoAds = 0;
        _playerGamingTimes = 0;
        _playerIsReviewShowed = 0;

        // Default values: ball power and ball count start from the ConstantVars base values, and
        // ball count is capped at level 30. Ball speed starts at 1 with a cap of 50. Offline
        // earnings start at 1 with no cap.
        var powerUpItem = new Dictionary<PowerUpItem.PowerUpItemType, PowerUpItem>
        {
            {
                PowerUpItem.PowerUpItemType.BallPower,
                new PowerUpItem(ConstantVars.LevelUpBallPowerBase)
            },
            {
                PowerUpItem.PowerUpItemType.BallCount,
                new PowerUpItem(ConstantVars.LevelUpBallCountBase, 30)
            },
            {
                PowerUpItem.PowerUpItemType.BallSpeed,
                new PowerUpItem(1, 50)
            },
            {
                PowerUpItem.PowerUpItemType.OfflineEarnings,
                new PowerUpItem(1)
            }
        };

        PowerUpItems = powerUpItem;
    }

    [JsonProperty] private string _playerPoint;
    [JsonProperty] private int _playerGachaPointRate;
    [JsonProperty] private int _playerDiamond;
    [JsonProperty] private int _playerGamingPresentLevel;
    [JsonProperty] private int _playerGamingPresentLevelExp;
    [JsonProperty] private int _playerIsBuyNoAds;
    [JsonProperty] private int _playerGamingTimes;
    [JsonProperty] private int _playerIsReviewShowed;

    /// <summary>
    /// Each get builds a new CustomInteger from the stored string, so changing the returned value
    /// has no effect until it is assigned back.
    /// </summary>
    [JsonIgnore]
    public CustomInteger PlayerPoint
    {
        get => new CustomInteger(_playerPoint);
        set => _playerPoint = value.ToString();
    }

    [JsonIgnore]
    public int PlayerDiamond
    {
        get => PlayerPrefsX.FastUnMask(_playerDiamond);
        set => _playerDiamond = PlayerPrefsX.FastMask(value);
    }

    [JsonIgnore]
    public int PlayerGamingPresentLevel
    {
        get => PlayerPrefsX.FastUnMask(_playerGamingPresentLevel);
        set => _playerGamingPresentLevel = PlayerPrefsX.FastMask(value);
    }

    [JsonIgnore]
    public int PlayerGamingPresentLevelExp
    {
        get => PlayerPrefsX.FastUnMask(_playerGamingPresentLevelExp);
        set => _playerGamingPresentLevelExp = PlayerPrefsX.FastMask(value);
    }

    [JsonIgnore]
    public int PlayerIsBuyNoAds
    {
        get => PlayerPrefsX.FastUnMask(_playerIsBuyNoAds);
        set => _playerIsBuyNoAds = PlayerPrefsX.FastMask(value);
    }

    [JsonIgnore]
    public int PlayerGamingTimes
    {
        get => PlayerPrefsX.FastUnMask(_playerGamingTimes);
        set => _playerGamingTimes = PlayerPrefsX.FastMask(value);
    }

    [JsonIgnore]
    public int PlayerIsReviewShowed
    {
        get => PlayerPrefsX.FastUnMask(_playerIsReviewShowed);
        set => _playerIsReviewShowed = PlayerPrefsX.FastMask(value);
    }
}
