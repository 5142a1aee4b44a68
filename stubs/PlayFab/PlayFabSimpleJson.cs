// Stand-in for PlayFab's bundled SimpleJson: JSON text to JsonObject, JsonArray, string, long, double, bool or null.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PlayFab.Json
{
    /// <summary>
    /// ToString gives the object back as JSON text, so a nested value can be parsed again.
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return PlayFabSimpleJson.Serialize(this);
        }
    }

    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return PlayFabSimpleJson.Serialize(this);
        }
    }

    public static class PlayFabSimpleJson
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static T DeserializeObject<T>(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return (T)Convert(document.RootElement);
            }
        }

        /// <summary>
        /// The second argument is the real SDK's serializer strategy; the game passes null.
        /// </summary>
        public static T DeserializeObject<T>(string json, object jsonSerializerStrategy)
        {
            return DeserializeObject<T>(json);
        }

        internal static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value, options);
        }

        /// <summary>
        /// Numbers without a fraction or exponent become long, others double, as SimpleJson does.
        /// </summary>
        static object Convert(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = Convert(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(Convert(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    string text = element.GetRawText();
                    if (text.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
                    {
                        return whole;
                    }
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
