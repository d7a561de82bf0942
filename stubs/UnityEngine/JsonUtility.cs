// Part of the Unity engine stand-in: JsonUtility by public fields (and [SerializeField] ones) through System.Text.Json.
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions _options = MakeOptions(false);
        private static readonly JsonSerializerOptions _pretty = MakeOptions(true);

        // Fields only, as Unity serializes: public ones and private ones marked [SerializeField].
        private static JsonSerializerOptions MakeOptions(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(info =>
            {
                // Only object contracts are trimmed, and nothing checks for [Serializable]. So
                // nested classes without that attribute, and dictionaries, still serialize here,
                // while Unity's JsonUtility leaves both out.
                if (info.Kind != JsonTypeInfoKind.Object) return;
                for (int i = info.Properties.Count - 1; i >= 0; i--)
                {
                    object member = info.Properties[i].AttributeProvider;
                    if (member is PropertyInfo || (member is FieldInfo fi && fi.IsDefined(typeof(NonSerializedAttribute), false))) info.Properties.RemoveAt(i);
                }
                for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetCustomAttribute<SerializeField>() == null) continue;
                        JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        p.Get = o => f.GetValue(o);
                        p.Set = (o, v) => f.SetValue(o, v);
                        info.Properties.Add(p);
                    }
                }
            });
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                TypeInfoResolver = resolver,
                NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals
            };
        }

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? _pretty : _options);
        }

        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonSerializer.Deserialize(json, type, _options);
        }
    }
}
