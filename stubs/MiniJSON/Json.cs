// Stand-in for the MiniJSON parser (MiniJSON.Json.Deserialize); the parsing is done by Newtonsoft.Json.
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>
        /// Gives Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or
        /// null; null too for text that is not JSON.
        /// </summary>
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            JToken token;
            try
            {
                JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
                token = JsonConvert.DeserializeObject<JToken>(json, settings);
            }
            catch (JsonException)
            {
                return null;
            }
            return ToPlain(token);
        }

        static object ToPlain(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        dictionary[property.Name] = ToPlain(property.Value);
                    }
                    return dictionary;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    object value = ((JValue)token).Value;
                    // Integers beyond long come as BigInteger; they are given as double.
                    return value is long ? value
                        : (object)double.Parse(((JValue)token).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.String:
                    return (string)token;
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    // Anything else Newtonsoft reads from text, as its text.
                    return token.ToString();
            }
        }
    }
}
