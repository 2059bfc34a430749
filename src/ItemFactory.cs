/*
 * Static loader that reads text assets from Unity Resources and deserializes them with Newtonsoft
 * into item lists and the cannon property map. Each call loads and parses again, so it returns new
 * objects every time.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public sealed class ItemFactory
{
    private const string CannonTypesDataPath = "ItemDatas/CannonTypes";
    private const string BallTypesDataPath = "ItemDatas/BallTypes";
    private const string PointTypesDataPath = "ItemDatas/PointTypes";
    private const string CannonPropertyDataPath = "ItemDatas/CannonProperty";

    private ItemFactory() // Ignore Constructor
    {
    }

    public static List<ItemBase> GetTotalCannonTypes()
    {
        return GetJsonData<List<ItemBase>>(CannonTypesDataPath);
    }

    public static List<ItemBase> GetTotalBallTypes()
    {
        return GetJsonData<List<ItemBase>>(BallTypesDataPath);
    }

    public static List<ItemBase> GetTotalPointTypes()
    {
        return GetJsonData<List<ItemBase>>(PointTypesDataPath);
    }

    public static Dictionary<string, CannonProperty> GetCannonsProperty()
    {
        return GetJsonData<Dictionary<string, CannonProperty>>(CannonPropertyDataPath);
    }

    private static T GetJsonData<T>(string path)
    {
        // If the path has no asset, Resources.Load returns null and reading .text throws.
        string jsonData = Resources.Load<TextAsset>(path).text;
        return JsonConvert.DeserializeObject<T>(jsonData);
    }
}
