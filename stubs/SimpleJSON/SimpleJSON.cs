// Replacement of SimpleJSON: a small read-only node tree (JSONNode, JSONArray).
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
    }
}
