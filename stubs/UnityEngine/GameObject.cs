// Part of the Unity engine stand-in: GameObject (components, activation, tags, lookup).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal Transform _transform;
        internal bool _activeSelf = true;
        internal string _tag = "Untagged";
        internal long _serial;
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Engine.Register(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf) return false;
                Transform p = _transform._parent;
                return p == null || p._gameObject.activeInHierarchy;
            }
        }

        public bool isStatic { get; set; }

        public string tag
        {
            get { return _tag; }
            set { _tag = value ?? "Untagged"; }
        }

        public bool CompareTag(string tag)
        {
            return _tag == tag;
        }

        public void SetActive(bool value)
        {
            if (_destroyed || value == _activeSelf) return;
            bool before = activeInHierarchy;
            _activeSelf = value;
            bool after = activeInHierarchy;
            if (before == after) return;
            if (after) Engine.ActivateTree(this);
            else Engine.DeactivateTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) return t;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in _components)
            {
                if (!c._destroyed && c.GetType().Name == type) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (T t in Collect<T>(this, includeInactive)) return t;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Collect<T>(this, includeInactive).ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(Collect<T>(this, includeInactive));
        }

        private static List<T> Collect<T>(GameObject root, bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInto(root, includeInactive, list);
            return list;
        }

        private static void CollectInto<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (go._destroyed) return;
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components)
            {
                if (!c._destroyed && c is T t) list.Add(t);
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                CollectInto(child._gameObject, includeInactive, list);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                T c = t._gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            List<T> list = new List<T>();
            for (Transform t = _transform; t != null; t = t._parent)
            {
                list.AddRange(t._gameObject.GetComponents<T>());
            }
            return list.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Awake runs at once when the object is active in the hierarchy (else at its first
        // activation), then OnEnable.
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            Engine.RegisterComponent(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.AwakeAndEnable(mb);
            return c;
        }

        // Every object's transform is a RectTransform, so UI code finds one and no reference goes stale.
        internal RectTransform EnsureRectTransform()
        {
            return (RectTransform)_transform;
        }

        public void SendMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.SendMessage(this, methodName, new object[] { value }, false);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, null, false);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, new object[] { value }, false);
        }

        public void BroadcastMessage(string methodName)
        {
            Engine.SendMessage(this, methodName, null, true);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            Engine.SendMessage(this, methodName, new object[] { parameter }, true);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            Engine.SendMessage(this, methodName, null, true);
        }

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                // A path "a/b/c" names the object c under b under a.
                Transform t = go._transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t._parent;
                    ok = t != null && t._gameObject.name == parts[i];
                }
                if (ok && (!name.StartsWith("/") || t._parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.activeInHierarchy && go._tag == tag) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return FindWithTag(tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (go.activeInHierarchy && go._tag == tag) list.Add(go);
            }
            return list.ToArray();
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
