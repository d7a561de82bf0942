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
        private Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private State _current;
        private float _stateTime;
        private int _nextEvent;
        private bool _ended;
        private int _version;

        public float speed = 1f;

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

        /// <summary>
        /// This enters the state with the trigger's name at once; in Unity a trigger is a parameter
        /// that only a transition from the current state consumes.
        /// </summary>
        public void SetTrigger(string name)
        {
            State st = Find(name);
            if (st != null) Enter(st, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            State st = Find(stateName);
            if (st == null) return;
            // The layer is ignored, and NegativeInfinity always restarts at 0, where Unity keeps
            // the current time of a state that is already playing.
            if (float.IsNegativeInfinity(normalizedTime) || float.IsNaN(normalizedTime)) normalizedTime = 0f;
            Enter(st, normalizedTime * st.Length);
        }

        /// <summary>
        /// The value is only stored for GetBool and nothing here reads it, whereas Unity's
        /// transitions can switch states on bool parameters.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool v) && v;
        }

        internal override void OnCloned()
        {
            _current = null;
            _stateTime = 0f;
            _nextEvent = 0;
            _ended = false;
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
            // A state never loops here unless Next names the state itself, while Unity clips can
            // be set to loop.
            if (st.Next != null)
            {
                State next = Find(st.Next);
                if (next != null) Enter(next, 0f);
            }
        }
    }
}
