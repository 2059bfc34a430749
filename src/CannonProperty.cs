/*
 * JSON-mapped tuning record for one cannon. Its base power, count and interval rates are publicly
 * writable, but its special type is set only by deserialization.
 */
using Newtonsoft.Json;

public class CannonProperty
{
    public enum CannonSpecialType
    {
        None,
        Laser,
        Bomb
    }

    [JsonProperty] public string _ID { get; set; }
    [JsonProperty] public float _BasePowerRate { get; set; }
    [JsonProperty] public float _BaseCountRate { get; set; }
    [JsonProperty] public float _BaseIntervalRate { get; set; }
    [JsonProperty] public CannonSpecialType _CannonSpecialType{ get; private set; }
}
