using System.Globalization;
using System.IO;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

using Newtonsoft.Json;

using UnityEngine;

/// <summary>
/// Extra PlayerPrefs helpers: bools, doubles, whole objects as JSON (plain or encrypted), and a
/// cheap int mask for values held in memory and in the save.
/// </summary>
public static class PlayerPrefsX
{
    /// <summary>
    /// Replace makes collections filled by a constructor get swapped for the saved ones instead of
    /// having the saved entries merged into them.
    /// </summary>
    private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
    {
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    /// <summary>
    /// AES-256 key for SetClassEncrypt. The IV is random per write and stored in front of the data.
    /// </summary>
    private static readonly byte[] EncryptKey = Encoding.UTF8.GetBytes("PlayerPrefsX-Save-Key-0123456789");

    #region Values

    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    /// <summary>
    /// Kept as an int: 1 for true, 0 for false.
    /// </summary>
    public static bool GetBool(string key, bool defaultValue = false)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
    }

    /// <summary>
    /// Kept as an invariant string, since PlayerPrefs only holds floats.
    /// </summary>
    public static double GetDouble(string key, double defaultValue = 0d)
    {
        double value;
        if (PlayerPrefs.HasKey(key) &&
            double.TryParse(PlayerPrefs.GetString(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return value;
        }
        return defaultValue;
    }

    #endregion

    #region Classes

    public static void SetClass<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(value, JsonSettings));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key or unreadable JSON gives a new T.
    /// </summary>
    public static T GetClass<T>(string key) where T : new()
    {
        return GetClass(key, new T());
    }

    /// <summary>
    /// A missing key or unreadable JSON gives defaultValue.
    /// </summary>
    public static T GetClass<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return FromJson(PlayerPrefs.GetString(key), defaultValue);
    }

    public static void SetClassEncrypt<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, Encrypt(JsonConvert.SerializeObject(value, JsonSettings)));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key or a value that does not decrypt and parse gives a new T.
    /// </summary>
    public static T GetClassDecrypt<T>(string key) where T : new()
    {
        return GetClassDecrypt(key, new T());
    }

    /// <summary>
    /// A missing key or a value that does not decrypt and parse gives defaultValue.
    /// </summary>
    public static T GetClassDecrypt<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        string json;
        try
        {
            json = Decrypt(PlayerPrefs.GetString(key));
        }
        catch (System.Exception e)
        {
            Debug.LogWarning("-> PlayerPrefsX can't decrypt \"" + key + "\": " + e.Message);
            return defaultValue;
        }
        return FromJson(json, defaultValue);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, not only the ones written here, and saves at once.
    /// </summary>
    public static void DeleteAllKey()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    private static T FromJson<T>(string json, T defaultValue)
    {
        try
        {
            T result = JsonConvert.DeserializeObject<T>(json, JsonSettings);
            return result == null ? defaultValue : result;
        }
        catch (JsonException e)
        {
            Debug.LogWarning("-> PlayerPrefsX can't read JSON: " + e.Message);
            return defaultValue;
        }
    }

    private static string Encrypt(string plainText)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = EncryptKey;
            aes.GenerateIV();

            using (var output = new MemoryStream())
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    crypto.Write(data, 0, data.Length);
                }
                return System.Convert.ToBase64String(output.ToArray());
            }
        }
    }

    private static string Decrypt(string cipherText)
    {
        byte[] data = System.Convert.FromBase64String(cipherText);

        using (Aes aes = Aes.Create())
        {
            aes.Key = EncryptKey;
            byte[] iv = new byte[aes.BlockSize / 8];
            if (data.Length < iv.Length)
            {
                throw new CryptographicException("Data shorter than the IV.");
            }
            System.Array.Copy(data, iv, iv.Length);
            aes.IV = iv;

            using (var input = new MemoryStream(data, iv.Length, data.Length - iv.Length))
            using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
            using (var reader = new StreamReader(crypto, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }

    #endregion

    #region Mask

    /// <summary>
    /// Rotates the bits so the value is not stored as-is. 0 stays 0, so fields left at their
    /// default read back as 0.
    /// </summary>
    public static int FastMask(int value)
    {
        return (int)BitOperations.RotateLeft((uint)value, MaskShift);
    }

    public static int FastUnMask(int value)
    {
        return (int)BitOperations.RotateRight((uint)value, MaskShift);
    }

    private const int MaskShift = 13;

    #endregion
}
