// Part of the Unity engine stand-in: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> _listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        public int GetPersistentEventCount()
        {
            return _listeners.Count;
        }

        // Listeners whose target is in the copied hierarchy call the clone instead (Instantiate).
        internal UnityEventBase CloneRemapped(IDictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in _listeners)
            {
                Delegate nd = d;
                if (d.Target != null && map.TryGetValue(d.Target, out object target) && !d.Method.IsStatic)
                {
                    nd = Delegate.CreateDelegate(d.GetType(), target, d.Method);
                }
                copy._listeners.Add(nd);
            }
            return copy;
        }

        protected void Fire(object[] args)
        {
            foreach (Delegate d in _listeners.ToArray()) d.DynamicInvoke(args);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            _listeners.Remove(call);
        }

        public void Invoke()
        {
            foreach (Delegate d in _listeners.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in _listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0, T1> call)
        {
            _listeners.Remove(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (Delegate d in _listeners.ToArray()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }
}
