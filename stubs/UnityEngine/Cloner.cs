// Part of the Unity engine stand-in: Object.Instantiate's deep copy of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?._gameObject;
            if (srcGo == null)
            {
                Object copy = original.ShallowClone();
                copy._destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = Build(srcGo, null, map);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            }
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Value is Component cc) cc.OnCloned();
            }
            Transform rt = root._transform;
            Vector3 world = srcGo._transform.position;
            if (parent != null)
            {
                rt.SetParentSilently(parent);
                if (position.HasValue) rt.position = position.Value;
                else if (worldSpace) rt.position = world;
            }
            else
            {
                rt._localPosition = position ?? world;
            }
            if (root.activeInHierarchy) Engine.ActivateTree(root);
            if (original is GameObject) return root;
            return (Object)map[original];
        }

        private static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go._activeSelf = src._activeSelf;
            go._tag = src._tag;
            map[src] = go;
            Transform st = src._transform, t = go._transform;
            map[st] = t;
            // Only local position and scale carry over; Unity's clone also keeps the source's
            // local rotation.
            t._localPosition = st._localPosition;
            t._localScale = st._localScale;
            if (st is RectTransform srt) CopyFields(srt, t, map);
            if (parent != null) t.SetParentSilently(parent);
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                go._components.Add(copy);
                Engine.RegisterComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in st._children)
            {
                if (!child._destroyed) Build(child._gameObject, t, map);
            }
            return go;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(Transform) || t == typeof(object);
        }

        // Every instance field of the type and its bases below the engine's own base classes.
        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            // Every instance field is copied, private non-serialized ones included; Unity's
            // Instantiate copies only serialized fields (public or marked SerializeField) and
            // leaves the rest at their initial values.
            for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    object v = f.GetValue(src);
                    if (!TryCopy(v, map, out object copy)) continue;
                    f.SetValue(dst, copy);
                }
            }
        }

        private static bool IsSystemType(Type t)
        {
            string n = t.Assembly.GetName().Name;
            return t.Assembly == typeof(object).Assembly || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "netstandard";
        }

        // What the clone's field gets: engine objects in the copied hierarchy re-pointed at their
        // clones, arrays and lists copied, [Serializable] classes copied; false keeps the clone's own value.
        private static bool TryCopy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null) return true;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return true;
            if (v is Object uo)
            {
                if (map.TryGetValue(uo, out object mapped)) copy = mapped;
                return true;
            }
            // Structs are taken as they are, so an engine object referenced from inside a struct
            // still points at the original; Unity remaps such references inside serializable
            // structs to the clone.
            if (t.IsValueType) return true;
            if (v is Delegate) return false;
            if (map.TryGetValue(v, out object done))
            {
                copy = done;
                return true;
            }
            if (v is Array arr)
            {
                Array a = (Array)arr.Clone();
                map[v] = a;
                if (arr.Rank == 1)
                {
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (TryCopy(arr.GetValue(i), map, out object e)) a.SetValue(e, i);
                    }
                }
                copy = a;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v)
                {
                    // An element that TryCopy declines, such as a non-serializable class instance,
                    // goes into the new list shared with the original; Unity does not serialize
                    // such a list, so its clone keeps its own initial value.
                    TryCopy(item, map, out object e);
                    list.Add(e);
                }
                copy = list;
                return true;
            }
            if (v is UnityEvent ev)
            {
                copy = ev.CloneRemapped(map);
                map[v] = copy;
                return true;
            }
#pragma warning disable SYSLIB0050
            bool serializable = (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
            if (IsSystemType(t) || !serializable || t.IsAbstract) return false;
            object obj;
            try { obj = Activator.CreateInstance(t, true); }
            catch (Exception) { obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            map[v] = obj;
            CopyFields(v, obj, map);
            copy = obj;
            return true;
        }
    }
}
