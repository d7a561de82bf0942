// Part of the Unity engine stand-in: Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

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

        public Component GetComponent(Type type)
        {
            return _gameObject == null ? null : _gameObject.GetComponent(type);
        }

        public Component GetComponent(string type)
        {
            return _gameObject == null ? null : _gameObject.GetComponent(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            return _gameObject == null ? new T[0] : _gameObject.GetComponents<T>();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _gameObject == null ? default(T) : _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject == null ? new T[0] : _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject == null ? default(T) : _gameObject.GetComponentInParent<T>();
        }

        public T[] GetComponentsInParent<T>()
        {
            return _gameObject == null ? new T[0] : _gameObject.GetComponentsInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            if (_gameObject != null) _gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            if (_gameObject != null) _gameObject.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            if (_gameObject != null) _gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (_gameObject != null) _gameObject.SendMessage(methodName, value);
        }

        public void BroadcastMessage(string methodName)
        {
            if (_gameObject != null) _gameObject.BroadcastMessage(methodName);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            if (_gameObject != null) _gameObject.BroadcastMessage(methodName, parameter);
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

        public bool useGUILayout { get; set; }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.FindAny(GetType(), methodName, value == null ? 0 : 1);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
                return null;
            }
            IEnumerator e = (IEnumerator)m.Invoke(this, value == null ? null : new object[] { value });
            return Coroutines.Start(this, e, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutines.Stop(this, methodName);
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }

        public void Invoke(string methodName, float time)
        {
            Invokes.Add(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invokes.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invokes.Cancel(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Invokes.Cancel(this, methodName);
        }

        public bool IsInvoking()
        {
            return Invokes.IsInvoking(this, null);
        }

        public bool IsInvoking(string methodName)
        {
            return Invokes.IsInvoking(this, methodName);
        }
    }
}
