/*
 * Levelled upgrade that holds its level, an optional level cap, its current main value and the
 * cost of the next level. LevelUp advances all three together, and the SetBase methods rebuild the
 * value or the cost for the current level from a new base and step.
 */
using Newtonsoft.Json;

public class PowerUpItem
{
    public enum PowerUpItemType
    {
        BallPower,
        BallCount,
        BallSpeed,
        OfflineEarnings
    }

    /// <summary>
    /// A levelMax of zero or less keeps the default of -1, which IsMaxLevel never matches, because
    /// levels start at 1 and only go up.
    /// </summary>
    public PowerUpItem(float defaultMainValue, int levelMax = -1)
    {
        if (levelMax > 0)
            LevelMax = levelMax;
        MainValue = defaultMainValue;
    }

    [JsonProperty] public int Level { get; private set; } = 1;
    [JsonProperty] public int LevelMax { get; private set; } = -1;
    [JsonProperty] private string _nextLevelUpPoint = "100";
    [JsonProperty] public float MainValue { get; private set; } = 0;

    [JsonIgnore]
    public CustomInteger NextLevelUpPoint
    {
        get => new CustomInteger(_nextLevelUpPoint);
        private set => _nextLevelUpPoint = value.ToString();
    }

    public bool IsMaxLevel()
    {
        return Level == LevelMax && Level != -1;
    }

    public void LevelUp(float valueStep, float pointIncreaseStep)
    {
        if (!IsMaxLevel())
        {
            Level += 1;
            MainValue += valueStep;
            NextLevelUpPoint *= pointIncreaseStep;
        }
    }

    public void SetBaseMainValue(float mainValue, float valueStep)
    {
        for (int i = 1; i < Level; i++)
            mainValue += valueStep;
        MainValue = mainValue;
    }

    /// <summary>
    /// Multiplies the cost by the step once for each level above 1.
    /// </summary>
    public void SetBaseNextLevelUpPoint(CustomInteger customInteger, float pointIncreaseStep)
    {
        for (int i = 1; i < Level; i++)
            customInteger *= pointIncreaseStep;
        NextLevelUpPoint = customInteger;
    }
}
