/*
 * Keeps the player's save record in one static PlayerSaveData and exposes it through static
 * getters, setters and derived stats. Awake calls Load, which reads the record from PlayerPrefsX
 * under the key "PlayerSaveData". After that, every accessor reads or changes only the in-memory
 * object, so nothing reaches storage until Save is called. Clear wipes the stored keys and
 * reloads. Ball power and ball count combine power-up item values with the current cannon's rates
 * from ConstantVars.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using UnityGame.Obrarex;

using UnityGame.Utility;


public class SaveManager : UnitySingleton.MonoBehaviourProtectedSingleton<SaveManager>
{
    protected override void Awake()
    {
        base.Awake();

        // Every static accessor below dereferences GameData, so each one throws
        // NullReferenceException until this Load has run.
        Load();
    }

    public static bool IsNull()
    {
        return GameData == null;
    }

    public static void Load()
    {
        // GameData is cleared first, so IsNull reports true if the read below throws.
        GameData = null;
        // A fresh PlayerSaveData is passed as the default value for the read.
        GameData = PlayerPrefsX.GetClassDecrypt<PlayerSaveData>("PlayerSaveData", new PlayerSaveData());
    }

    public static void Save()
    {
        // Writes the whole in-memory record. The setters and the Attach, Add and Set methods here
        // change memory only, so progress made since the last call to Save is not stored.
        PlayerPrefsX.SetClassEncrypt<PlayerSaveData>("PlayerSaveData", GameData);
    }

    public static void Clear()
    {
        PlayerPrefsX.DeleteAllKey();

        // Reloading replaces GameData with a new read, so a later Save cannot write the old
        // in-memory data back.
        Load();
    }

    public static string CurrentPlayerCannon
    {
        set
        {
            GameData.CurrentPlayerCannon = value;
        }
        get
        {
            return GameData.CurrentPlayerCannon;
        }
    }

    public static string CurrentPlayerBall
    {
        set
        {
            GameData.CurrentPlayerBall = value;
        }
        get
        {
            return GameData.CurrentPlayerBall;
        }
    }

    public static void AttachPlayerPoint(CustomInteger point)
    {
        GameData.PlayerAssets.PlayerPoint += point;
    }

    public static void AttachPlayerDiamond(int point)
    {
        GameData.PlayerAssets.PlayerDiamond += point;
    }

    public static void SetNewCannon(ItemBase cannon)
    {
        // Keyed by the item's _ID, which is the same key that GetPlayerTotalItemId returns.
        GameData.PlayerCannons.Add(cannon._ID, cannon);
    }

    public static void SetNewBall(ItemBase ball)
    {
        GameData.PlayerBalls.Add(ball._ID, ball);
    }

    public static CustomInteger GetPlayerPoint()
    {
        return GameData.PlayerAssets.PlayerPoint;
    }

    public static int GetPlayerDiamond()
    {
        return GameData.PlayerAssets.PlayerDiamond;
    }

    public static void AddGamingPresentLevel()
    {
        GameData.PlayerAssets.PlayerGamingPresentLevel++;
    }

    public static void SetGamingPresentLevelExp(int exp)
    {
        GameData.PlayerAssets.PlayerGamingPresentLevelExp = exp;
    }

    public static bool IsPurchasedNoAds()
    {
        // Convert.ToBoolean treats any nonzero value as true; PurchasedNoAds stores 1.
        return Convert.ToBoolean(GameData.PlayerAssets.PlayerIsBuyNoAds);
    }

    public static void PurchasedNoAds()
    {
        GameData.PlayerAssets.PlayerIsBuyNoAds = 1;
    }

    public static bool IsPlayerIsReviewShowed()
    {
        return Convert.ToBoolean(GameData.PlayerAssets.PlayerIsReviewShowed);
    }

    public static void AddPlayerGamingTimes()
    {
        GameData.PlayerAssets.PlayerGamingTimes++;
    }

    public static void PlayerIsReviewShowed()
    {
        GameData.PlayerAssets.PlayerIsReviewShowed = 1;
    }

    public static PlayerTimeRecord GetPlayerTimeRecord()
    {
        return GameData.PlayerTimeRecord;
    }

    public static CustomInteger GetPlayerGachaPoints()
    {
        // Gacha points scale linearly with the BallPower upgrade level. For example, level 3 with
        // a GachaPointBase of 50 gives 150.
        int tempLevel = GetPowerUpItem(PowerUpItem.PowerUpItemType.BallPower).Level;
        int tempBase = ConstantVars.GachaPointBase;

        return new CustomInteger(tempLevel * tempBase);
    }

    public static List<ItemBase> GetPlayerTotalCannonTypes()
    {
        return GameData.PlayerCannons.Values.ToList();
    }

    public static List<ItemBase> GetPlayerTotalBallTypes()
    {
        return GameData.PlayerBalls.Values.ToList();
    }

    public static List<string> GetPlayerTotalItemId()
    {
        // Union drops duplicates, so an ID used by both a cannon and a ball appears once.
        return GameData.PlayerCannons.Keys.Union(GameData.PlayerBalls.Keys).ToList();
    }

    public static int GetCurrentBallPower()
    {
        float tempCannonPowerRate = ConstantVars.CannonProperty[GameData.CurrentPlayerCannon]._BasePowerRate;
        float tempBallBasePower = GetPowerUpItem(PowerUpItem.PowerUpItemType.BallPower).MainValue;

        // Upgrade power plus base attack is scaled by the current cannon's power rate, floored at
        // 1, then truncated. Base 10, attack 5 and rate 1.5 give 22.5, which returns 22; a rate of
        // 0 still returns 1.
        return (int)Mathf.Max((tempBallBasePower + GameMediator.GameBaseParament.GetCannonBaseAttack()) * tempCannonPowerRate, 1);
    }

    public static int GetCurrentBallCount()
    {
        float tempCannonCountRate = ConstantVars.CannonProperty[GameData.CurrentPlayerCannon]._BaseCountRate;
        float tempBallBaseCount = GetPowerUpItem(PowerUpItem.PowerUpItemType.BallCount).MainValue;

        // Same pattern without the added attack. 4 balls at a 0.5 rate give 2, while 1 ball at 0.5
        // gives 0.5, which the floor lifts to 1.
        return (int)Mathf.Max(tempBallBaseCount * tempCannonCountRate, 1);
    }

    public static int GetPlayerGamingPresentLevel()
    {
        return GameData.PlayerAssets.PlayerGamingPresentLevel;
    }

    public static int GetPlayerGamingPresentLevelExp()
    {
        return GameData.PlayerAssets.PlayerGamingPresentLevelExp;
    }

    public static int GetPlayerGamingTimes()
    {
        return GameData.PlayerAssets.PlayerGamingTimes;
    }

    public static float GetCurrentBallInterval()
    {
        return ConstantVars.CannonProperty[GameData.CurrentPlayerCannon]._BaseIntervalRate;
    }

    public static float GetCurrentBallSpeedRate()
    {
        return GetPowerUpItem(PowerUpItem.PowerUpItemType.BallSpeed).MainValue;
    }

    public static float GetCurrentOfflineBonusRate()
    {
        return GetPowerUpItem(PowerUpItem.PowerUpItemType.OfflineEarnings).MainValue;
    }

    public static PowerUpItem GetPowerUpItem(PowerUpItem.PowerUpItemType type)
    {
        // Indexes PowerUpItems by type; every power-up value read in this class goes through this
        // method.
        return GameData.PlayerAssets.PowerUpItems[type];
    }

    public static CustomInteger GetPlayerMaxBallPower()
    {
        // Uses the highest power rate across all cannon properties rather than the current
        // cannon's rate. Max throws InvalidOperationException if there are no cannon properties.
        float tempCannonPowerRateMax = ItemFactory.GetCannonsProperty().Values.Max(x => x._BasePowerRate);
        float tempBallBasePower = GetPowerUpItem(PowerUpItem.PowerUpItemType.BallPower).MainValue;
        // Unlike GetCurrentBallPower, the upgrade value is truncated to int before the base attack
        // is added, and no floor of 1 is applied.
        int tempBallPower = (int)tempBallBasePower + GameMediator.GameBaseParament.GetCannonBaseAttack();

        CustomInteger tempMaxPower = new CustomInteger(tempBallPower);
        tempMaxPower *= tempCannonPowerRateMax;

        return tempMaxPower;
    }

    private static PlayerSaveData GameData = null;
}
