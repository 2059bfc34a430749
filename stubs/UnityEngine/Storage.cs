// Stand-in for Unity's UnityEngine.PlayerPrefs, Resources, TextAsset, ScriptableObject and JsonUtility (engine stand-in; Unity is not rebuilt here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// Ints, floats and strings kept in PlayerPrefs.json under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (KeyValuePair<string, JToken> p in JObject.Parse(File.ReadAllText(FilePath)))
            {
                values[p.Key] = p.Value.Type switch
                {
                    JTokenType.Integer => (object)p.Value.Value<int>(),
                    JTokenType.Float => p.Value.Value<float>(),
                    _ => p.Value.Value<string>(),
                };
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        private static void Set(string key, object value)
        {
            values[key] = value;
            // Every Set call writes the whole file at once, unlike Unity, which holds changes
            // until Save or application quit.
            Save();
        }

        private static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// Files under any folder named Resources below Application.dataPath.
    public static class Resources
    {
        internal static Dictionary<string, string> index;

        private static readonly string[] FontExtensions = { ".ttf", ".otf" };

        /// A TextAsset from any file at that path (any extension), a Font where a font file
        /// stands, else null.
        public static T Load<T>(string path) where T : Object
        {
            index ??= BuildIndex();
            if (!index.TryGetValue(path.Replace('\\', '/'), out string file))
            {
                return null;
            }
            bool font = FontExtensions.Contains(Path.GetExtension(file).ToLowerInvariant());
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && !(font && typeof(T) == typeof(Object)))
            {
                // Any file at the path loads as a TextAsset here, whatever its extension, unlike
                // Unity, which returns the asset type imported for that file, such as a texture or
                // an audio clip.
                return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            if (font && typeof(T).Name == "Font" && !typeof(T).IsAbstract)
            {
                // The Font is created empty with only its name set, unlike Unity, which loads the
                // font data from the file.
                var asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = Path.GetFileNameWithoutExtension(file);
                return asset;
            }
            return null;
        }

        private static Dictionary<string, string> BuildIndex()
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string root = Application.dataPath;
            if (!Directory.Exists(root))
            {
                return result;
            }
            foreach (string dir in Directory.EnumerateDirectories(root, "Resources", SearchOption.AllDirectories).OrderBy(d => d, StringComparer.Ordinal))
            {
                foreach (string file in Directory.EnumerateFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (file.EndsWith(".meta", StringComparison.Ordinal))
                    {
                        continue;
                    }
                    string rel = Path.GetRelativePath(dir, file).Replace('\\', '/');
                    string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    result.TryAdd(key, file);
                }
            }
            return result;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// CreateInstance in this stub only runs the constructor, unlike Unity, which also calls
        /// Awake and OnEnable on the new object.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    /// FromJsonOverwrite through Newtonsoft.Json, with Unity's rules: public and [SerializeField] fields only.
    public static class JsonUtility
    {
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Object).IsAssignableFrom(f.FieldType)));
                }
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = true;
                p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, Settings);
        }
    }
}
