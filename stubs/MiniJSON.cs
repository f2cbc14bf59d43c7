// Stand-in for the MiniJSON helper (MiniJSON.Json and the Facebook SDK's copy Facebook.MiniJSON.Json), handing on to
// System.Text.Json. Deserialize gives Dictionary<string,object>, List<object>, string, long, double, bool or null
// (null also for text that is not JSON); Serialize takes those, other primitives, IDictionary and IList.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MiniJSON
{
    public static class Json
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Converters = { new JsonStringEnumConverter() }
        };

        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try { return Convert(JsonSerializer.Deserialize<JsonElement>(json)); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var d = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) d[p.Name] = Convert(p.Value);
                    return d;
                case JsonValueKind.Array:
                    var l = new List<object>();
                    foreach (var v in e.EnumerateArray()) l.Add(Convert(v));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>
        /// Objects other than collections and primitives are written here as a JSON object of their
        /// public properties. MiniJSON writes such objects as the string from their ToString().
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, options);
        }
    }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }

        public static string Serialize(object obj) { return global::MiniJSON.Json.Serialize(obj); }
    }
}
