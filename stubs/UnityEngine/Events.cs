// Part of the Unity engine stand-in: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            _listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction a in _listeners.ToArray()) a();
        }

        // Listeners whose target is in the copied hierarchy call the clone instead (Instantiate).
        internal UnityEvent CloneRemapped(IDictionary<object, object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (UnityAction a in _listeners)
            {
                bool remap = a.Target != null && map.ContainsKey(a.Target);
                copy._listeners.Add(remap ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map[a.Target], a.Method) : a);
            }
            return copy;
        }
    }
}
