/*
 * Plain data holder that pairs a gacha category with an item id. Both are set once in the
 * constructor, and the id defaults to empty.
 */
using UnityEngine;

public class Gacha
{
    public enum GachaType
    {
        Cannon,
        Ball,
        Point
    }

    public enum RareType
    {
        Default,
        Epic,
        Legendary
    }

    public Gacha(GachaType gachaType, string id = "")
    {
        _GachaType = gachaType;
        _ID = id;
    }

    public GachaType _GachaType
    {
        get;
        private set;
    }
    public string _ID
    {
        get;
        private set;
    }
}
