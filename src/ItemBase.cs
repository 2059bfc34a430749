/*
 * JSON-mapped item description with an ID, name, rarity and item kind; all setters are private, so
 * deserialization fills them.
 */
using Newtonsoft.Json;

public class ItemBase
{
    public enum RareType
    {
        Default,
        Epic,
        Legend
    }

    public enum ItemType
    {
        Cannon,
        Ball,
        Point
    }

    [JsonProperty] public string _ID { get; private set; }
    [JsonProperty] public string _Name { get; private set; }
    [JsonProperty] public RareType _RareType { get; private set; }
    [JsonProperty] public ItemType _ItemType { get; private set; }
}
