// Replacement of SimpleJSON: a small read-only node tree (JSONNode, JSONArray, JSONObject, JSONString)
// built from System.Text.Json by JSON.Parse. A missing key or index gives an empty node.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal static readonly JSONNode Empty = new JSONNode();

        public virtual int Count => 0;
        public virtual string Value => "";
        public virtual JSONNode this[int aIndex] => Empty;
        public virtual JSONNode this[string aKey] => Empty;
        public override string ToString() => Value;
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> _items = new List<JSONNode>();

        public override int Count => _items.Count;
        public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < _items.Count ? _items[aIndex] : Empty;
        public void Add(JSONNode node) => _items.Add(node ?? Empty);
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> _items = new Dictionary<string, JSONNode>();

        public override int Count => _items.Count;
        public override JSONNode this[string aKey] => aKey != null && _items.TryGetValue(aKey, out JSONNode n) ? n : Empty;
        public void Add(string key, JSONNode node) => _items[key] = node ?? Empty;
    }

    public class JSONString : JSONNode
    {
        readonly string _value;

        public JSONString(string value) { _value = value ?? ""; }
        public override string Value => _value;
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using JsonDocument doc = JsonDocument.Parse(aJSON);
            return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Array:
                    JSONArray a = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                        a.Add(From(item));
                    return a;
                case JsonValueKind.Object:
                    JSONObject o = new JSONObject();
                    foreach (JsonProperty p in e.EnumerateObject())
                        o.Add(p.Name, From(p.Value));
                    return o;
                case JsonValueKind.String:
                    return new JSONString(e.GetString());
                case JsonValueKind.Null:
                case JsonValueKind.Undefined:
                    return JSONNode.Empty;
                default:
                    return new JSONString(e.GetRawText());
            }
        }
    }
}
