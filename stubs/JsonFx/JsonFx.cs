// Replacement of JsonFx.Json: JsonWriter.Serialize and JsonReader.Deserialize<T> hand on to
// System.Text.Json (public fields included, non-ASCII text kept as it is).
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonWriter
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        public static string Serialize(object value) =>
            JsonSerializer.Serialize(value, value?.GetType() ?? typeof(object), Options);
    }

    public static class JsonReader
    {
        public static T Deserialize<T>(string value) => JsonSerializer.Deserialize<T>(value, JsonWriter.Options);
    }
}
