// Replacement of SimpleJSON: a small node tree that only holds what it is given (JSONArray of
// JSONObject of JSONString, as the forum stand-in answers its threads); it parses no text.
// A missing key or index gives an empty node.
using System.Collections.Generic;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal static readonly JSONNode Empty = new JSONNode();

        public virtual int Count => 0;
        public virtual string Value => "";
        public virtual JSONNode this[int aIndex] => Empty;
        public virtual JSONNode this[string aKey] => Empty;
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> _items = new List<JSONNode>();

        public override int Count => _items.Count;
        public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < _items.Count ? _items[aIndex] : Empty;
        public void Add(JSONNode aItem) => _items.Add(aItem);
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> _items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey] => _items.TryGetValue(aKey, out JSONNode node) ? node : Empty;
        public void Add(string aKey, JSONNode aItem) => _items[aKey] = aItem;
    }

    public class JSONString : JSONNode
    {
        readonly string _data;

        public JSONString(string aData) => _data = aData;
        public override string Value => _data;
    }
}
