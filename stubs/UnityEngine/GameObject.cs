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

        public string tag
        {
            get { return _tag; }
            // Any string is stored as the tag here, unlike Unity, which throws when the tag is not
            // defined in the project's tag list.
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

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in _components)
            {
                if (!c._destroyed && c is T t) list.Add(t);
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
    }
}
