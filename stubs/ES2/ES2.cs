// Replacement of Easy Save 2: tagged values (bool, int, float, double, string) kept in JSON files
// under Application.persistentDataPath. An identifier is "file?tag=name" (one tag in the file) or a
// plain "file" (the whole file). Files are written to a temporary file first, then moved into place.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2
{
    internal sealed class Entry
    {
        public string Type;
        public string Value;
    }

    static readonly Dictionary<string, (DateTime time, long length, Dictionary<string, Entry> tags)> _cache =
        new Dictionary<string, (DateTime, long, Dictionary<string, Entry>)>();

    static ES2() { Engine.OnReset += () => _cache.Clear(); }

    public static void Save<T>(T param, string identifier)
    {
        Parse(identifier, out string path, out string tag);
        Dictionary<string, Entry> tags = Read(path);
        tags[tag ?? ""] = Encode(param);
        Write(path, tags);
    }

    public static T Load<T>(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        if (!File.Exists(path))
            throw new FileNotFoundException("ES2: no file for identifier " + identifier, path);
        if (!Read(path).TryGetValue(tag ?? "", out Entry entry))
            throw new KeyNotFoundException("ES2: no tag '" + tag + "' in " + Path.GetFileName(path));
        return Decode<T>(entry, identifier);
    }

    public static bool Exists(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        if (!File.Exists(path))
            return false;
        return tag == null || Read(path).ContainsKey(tag);
    }

    public static void Delete(string identifier)
    {
        Parse(identifier, out string path, out string tag);
        if (tag == null)
        {
            if (File.Exists(path))
                File.Delete(path);
            _cache.Remove(path);
            return;
        }
        if (!File.Exists(path))
            return;
        Dictionary<string, Entry> tags = Read(path);
        if (tags.Remove(tag))
            Write(path, tags);
    }

    public static ES2Data LoadAll(string identifier)
    {
        Parse(identifier, out string path, out _);
        Dictionary<string, Entry> tags = File.Exists(path) ? Read(path) : new Dictionary<string, Entry>();
        return new ES2Data(new Dictionary<string, Entry>(tags), identifier);
    }

    public static void SaveRaw(byte[] bytes, string identifier)
    {
        Parse(identifier, out string path, out _);
        WriteAtomic(path, bytes);
        _cache.Remove(path);
    }

    public static byte[] LoadRaw(string identifier)
    {
        Parse(identifier, out string path, out _);
        return File.ReadAllBytes(path);
    }

    static void Parse(string identifier, out string path, out string tag)
    {
        if (string.IsNullOrEmpty(identifier))
            throw new ArgumentException("ES2: empty identifier");
        string file = identifier;
        tag = null;
        int q = identifier.IndexOf('?');
        if (q >= 0)
        {
            file = identifier.Substring(0, q);
            // Only the tag= part is read. Other settings in the identifier, such as Easy Save 2's
            // encrypt and password parameters, are ignored here, so such data is saved as plain
            // JSON.
            foreach (string part in identifier.Substring(q + 1).Split('&'))
                if (part.StartsWith("tag=", StringComparison.Ordinal))
                    tag = Uri.UnescapeDataString(part.Substring(4));
        }
        path = Path.IsPathRooted(file) ? file : Path.Combine(Application.persistentDataPath, file);
    }

    static Dictionary<string, Entry> Read(string path)
    {
        FileInfo info = new FileInfo(path);
        if (!info.Exists)
            return new Dictionary<string, Entry>();
        if (_cache.TryGetValue(path, out var hit) && hit.time == info.LastWriteTimeUtc && hit.length == info.Length)
            return hit.tags;
        Dictionary<string, Entry> tags;
        try
        {
            tags = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path), Options)
                ?? new Dictionary<string, Entry>();
        }
        catch (JsonException e)
        {
            throw new IOException("ES2: " + Path.GetFileName(path) + " is not a tag file", e);
        }
        _cache[path] = (info.LastWriteTimeUtc, info.Length, tags);
        return tags;
    }

    static void Write(string path, Dictionary<string, Entry> tags)
    {
        WriteAtomic(path, JsonSerializer.SerializeToUtf8Bytes(tags, Options));
        FileInfo info = new FileInfo(path);
        _cache[path] = (info.LastWriteTimeUtc, info.Length, tags);
    }

    static void WriteAtomic(string path, byte[] bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        string tmp = path + ".tmp";
        File.WriteAllBytes(tmp, bytes);
        File.Move(tmp, path, true);
    }

    static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        WriteIndented = true,
        PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    static Entry Encode<T>(T value)
    {
        object v = value;
        switch (v)
        {
            case null: return new Entry { Type = "string", Value = null };
            case bool b: return new Entry { Type = "bool", Value = b ? "true" : "false" };
            case int i: return new Entry { Type = "int", Value = i.ToString(CultureInfo.InvariantCulture) };
            case float f: return new Entry { Type = "float", Value = f.ToString("R", CultureInfo.InvariantCulture) };
            case double d: return new Entry { Type = "double", Value = d.ToString("R", CultureInfo.InvariantCulture) };
            case string s: return new Entry { Type = "string", Value = s };
            // Only bool, int, float, double and string are accepted, and any other type throws
            // here. Easy Save 2 itself also saves Unity types such as Vector3, as well as arrays
            // and lists.
            default: throw new NotSupportedException("ES2: cannot save a " + v.GetType().Name);
        }
    }

    internal static T Decode<T>(Entry entry, string where)
    {
        Type t = typeof(T);
        if (entry.Value == null)
        {
            if (t == typeof(string))
                return default;
            throw new InvalidCastException("ES2: " + where + " holds null, not a " + t.Name);
        }
        try
        {
            object o;
            if (t == typeof(string)) o = entry.Value;
            else if (t == typeof(bool)) o = entry.Type == "bool" ? entry.Value == "true"
                : double.Parse(entry.Value, CultureInfo.InvariantCulture) != 0;
            else if (entry.Type == "bool") o = Convert.ChangeType(entry.Value == "true" ? 1 : 0, t, CultureInfo.InvariantCulture);
            else if (t == typeof(int)) o = entry.Type == "int" ? int.Parse(entry.Value, CultureInfo.InvariantCulture)
                : (int)double.Parse(entry.Value, CultureInfo.InvariantCulture);
            else o = Convert.ChangeType(double.Parse(entry.Value, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            return (T)o;
        }
        catch (FormatException e)
        {
            throw new InvalidCastException("ES2: " + where + " holds a " + entry.Type + ", not a " + t.Name, e);
        }
    }
}
