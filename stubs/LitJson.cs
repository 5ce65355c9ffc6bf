// Stand-in for the JSON library LitJson: JsonData as an object, an array or a string or number
// value, written as compact JSON; JsonMapper hands the parsing to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        Dictionary<string, JsonData> members;
        List<JsonData> items;
        string text;
        bool isString;

        public JsonData this[string name]
        {
            get => members[name];
            set => (members ??= new Dictionary<string, JsonData>())[name] = value;
        }

        public static implicit operator JsonData(string value) => new JsonData { text = value, isString = true };

        /// <summary>
        /// ToString on an object or array gives null in this stub, while LitJson returns a fixed
        /// placeholder text for those.
        /// </summary>
        public override string ToString() => text;

        public string ToJson()
        {
            if (members != null)
                return "{" + string.Join(",", members.Select(member => Quote(member.Key) + ":" + Write(member.Value))) + "}";
            if (items != null)
                return "[" + string.Join(",", items.Select(Write)) + "]";
            return isString ? Quote(text) : text;
        }

        static string Write(JsonData value) => value == null ? "null" : value.ToJson();

        // Escapes as LitJson does: quote, backslash, and every character outside printable ASCII as \uXXXX.
        static string Quote(string value) => "\"" + string.Concat(value.Select(c => c == '"' || c == '\\' ? "\\" + c : c < ' ' || c > '~' ? $"\\u{(int) c:X4}" : c.ToString())) + "\"";

        internal static JsonData From(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData data = new JsonData { members = new Dictionary<string, JsonData>() };
                    foreach (JsonProperty property in element.EnumerateObject())
                        data.members[property.Name] = From(property.Value);
                    return data;
                case JsonValueKind.Array:
                    return new JsonData { items = element.EnumerateArray().Select(From).ToList() };
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Null:
                    return null;
                default:
                    return new JsonData { text = element.GetRawText() };
            }
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
                return JsonData.From(document.RootElement);
        }
    }
}
