// Part of the Unity engine stand-in: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject == null ? null : _gameObject._transform; }
        }

        public override string name
        {
            get { return _gameObject == null ? base.name : _gameObject.name; }
            set
            {
                if (_gameObject == null) base.name = value;
                else _gameObject.name = value;
            }
        }

        public string tag
        {
            get { return _gameObject == null ? "Untagged" : _gameObject.tag; }
            set { if (_gameObject != null) _gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject != null && _gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return _gameObject == null ? default(T) : _gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject == null ? new T[0] : _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        // Called on a fresh clone after its fields were copied (engine components reset run-time state).
        internal virtual void OnCloned()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy)
                {
                    if (value) Engine.AwakeAndEnable(mb);
                    else Engine.Disable(mb);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !_destroyed && _gameObject != null && _gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal bool _enabledState;    // OnEnable ran and OnDisable has not yet
        internal Action _update;
        internal bool _updateResolved;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }
    }
}
