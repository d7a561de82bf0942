// Part of the Unity engine stand-in: Animator as named states with a length, animation events and a next state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        internal sealed class State
        {
            public string Name;
            public float Length;
            public string Next;
            public bool DeactivateAtEnd;
            public List<float> EventTimes = new List<float>();
            public List<string> EventMethods = new List<string>();
        }

        private List<State> _states = new List<State>();
        private List<string> _triggers = new List<string>();
        private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private Dictionary<string, float> _floats = new Dictionary<string, float>();
        private Dictionary<string, int> _ints = new Dictionary<string, int>();
        private State _current;
        private float _stateTime;
        private int _nextEvent;
        private bool _ended;
        private int _version;

        public float speed = 1f;
        public bool applyRootMotion;
        public AnimatorCullingMode cullingMode;
        public RuntimeAnimatorController runtimeAnimatorController;

        // Not Unity's: where animation events go when the clips' receiver is another object (default: this one).
        public GameObject eventReceiver;
        // Not Unity's API: the state the controller enters whenever the object becomes active.
        public string defaultState;

        internal void EnterDefault()
        {
            State st = defaultState == null ? null : Find(defaultState);
            if (st != null) Enter(st, 0f);
        }

        public Animator AddState(string name, float length, string next = null, bool deactivateAtEnd = false,
                                 params (float time, string method)[] events)
        {
            _states.RemoveAll(s => s.Name == name);
            State st = new State { Name = name, Length = length, Next = next, DeactivateAtEnd = deactivateAtEnd };
            List<(float time, string method)> sorted = new List<(float time, string method)>(events ?? new (float, string)[0]);
            sorted.Sort((a, b) => a.time.CompareTo(b.time));
            foreach ((float time, string method) e in sorted)
            {
                st.EventTimes.Add(e.time);
                st.EventMethods.Add(e.method);
            }
            _states.Add(st);
            return this;
        }

        public string CurrentState
        {
            get { return _current == null ? null : _current.Name; }
        }

        // Seconds spent in the current state.
        public float StateTime
        {
            get { return _stateTime; }
        }

        public List<string> Triggers
        {
            get { return _triggers; }
        }

        public bool isInitialized
        {
            get { return true; }
        }

        public bool hasBoundPlayables
        {
            get { return false; }
        }

        private State Find(string name)
        {
            foreach (State s in _states)
            {
                if (s.Name == name) return s;
            }
            return null;
        }

        private void Enter(State st, float time)
        {
            _current = st;
            _stateTime = time;
            _nextEvent = 0;
            _ended = false;
            _version++;
            while (_nextEvent < st.EventTimes.Count && st.EventTimes[_nextEvent] < time) _nextEvent++;
        }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
            State st = Find(name);
            if (st != null) Enter(st, 0f);
        }

        public void SetTrigger(int id)
        {
        }

        public void ResetTrigger(string name)
        {
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            State st = Find(stateName);
            if (st == null) return;
            if (float.IsNegativeInfinity(normalizedTime) || float.IsNaN(normalizedTime)) normalizedTime = 0f;
            Enter(st, normalizedTime * st.Length);
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration)
        {
            Play(stateName, -1, 0f);
        }

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool v) && v;
        }

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats.TryGetValue(name, out float v) ? v : 0f;
        }

        public void SetInteger(string name, int value)
        {
            _ints[name] = value;
        }

        public int GetInteger(string name)
        {
            return _ints.TryGetValue(name, out int v) ? v : 0;
        }

        public static int StringToHash(string name)
        {
            return name == null ? 0 : name.GetHashCode();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = _current == null ? 0f : _current.Length;
            return new AnimatorStateInfo(CurrentState, len, len > 0 ? _stateTime / len : 0f);
        }

        public void Rebind()
        {
        }

        public void Update(float deltaTime)
        {
            Advance(deltaTime);
        }

        internal override void OnCloned()
        {
            _current = null;
            _stateTime = 0f;
            _nextEvent = 0;
            _ended = false;
            _triggers = new List<string>();
        }

        // One frame: the state's time moves on, passed events are sent, and at its length the state ends.
        internal void Advance(float dt)
        {
            if (_destroyed || _current == null || _ended || !_enabled || _gameObject == null || !_gameObject.activeInHierarchy) return;
            State st = _current;
            int version = _version;
            _stateTime += dt * speed;
            while (_nextEvent < st.EventTimes.Count && st.EventTimes[_nextEvent] <= _stateTime + 1e-5f)
            {
                string method = st.EventMethods[_nextEvent];
                _nextEvent++;
                GameObject receiver = eventReceiver != null ? eventReceiver : _gameObject;
                if (!Engine.SendMessage(receiver, method, null, false))
                {
                    Debug.LogWarning("AnimationEvent '" + method + "' on '" + receiver.name + "' has no receiver!");
                }
                if (_version != version || _destroyed) return;
            }
            if (_stateTime + 1e-5f < st.Length) return;
            _ended = true;
            if (st.DeactivateAtEnd) _gameObject.SetActive(false);
            if (_version != version || _destroyed) return;
            if (st.Next != null)
            {
                State next = Find(st.Next);
                if (next != null) Enter(next, 0f);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float length, float normalizedTime)
        {
            _name = name;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }
        public float normalizedTime { get; }

        public bool IsName(string name)
        {
            return _name == name;
        }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
