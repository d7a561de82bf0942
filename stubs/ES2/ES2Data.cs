// Replacement of Easy Save 2: ES2Data, the snapshot of every tag of one file that ES2.LoadAll returns
// (empty for a missing file). Later saves do not change a snapshot.
using System.Collections.Generic;

public class ES2Data
{
    readonly Dictionary<string, ES2.Entry> _tags;
    readonly string _file;

    internal ES2Data(Dictionary<string, ES2.Entry> tags, string file)
    {
        _tags = tags;
        _file = file;
    }

    public bool TagExists(string tag) => _tags.ContainsKey(tag);

    public T Load<T>(string tag)
    {
        if (!_tags.TryGetValue(tag, out ES2.Entry entry))
            throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + _file);
        return ES2.Decode<T>(entry, _file + "?tag=" + tag);
    }
}
