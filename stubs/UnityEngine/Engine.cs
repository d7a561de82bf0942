// Part of the Unity engine stand-in: the host-facing frame loop (Engine), Time, and message dispatch.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static event Action OnReset;
        public static float FrameTime = 0.05f;

        // Exceptions thrown by game code called from the loop (Unity logs them and goes on); cleared on Reset.
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly ReadOnlyCollection<GameObject> _objectsView = _objects.AsReadOnly();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<Animator> _animators = new List<Animator>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<double, Object>> _timedDestroy = new List<KeyValuePair<double, Object>>();
        private static bool _behavioursDirty;
        private static long _serial;
        internal static bool _inStep;
        internal static int _frame;
        internal static double _now;

        public static IReadOnlyList<GameObject> Objects
        {
            get { return _objectsView; }
        }

        public static void Reset()
        {
            foreach (GameObject go in _objects.ToArray())
            {
                go._destroyed = true;
                foreach (Component c in go._components) c._destroyed = true;
            }
            _objects.Clear();
            _behaviours.Clear();
            _animators.Clear();
            _pendingDestroy.Clear();
            _timedDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Input.ResetState();
            Camera._main = null;
            PlayerPrefs.ClearCache();
            StandIn.Clear();
            Exceptions.Clear();
            _inStep = false;
            _frame = 0;
            _now = 0;
            Time.ResetState();
            ResetStatics();
            OnReset?.Invoke();
        }

        // The "domain reload": statics of the game's assemblies that hold delegates, engine objects or
        // interfaces go back to null.
        private static void ResetStatics()
        {
            // Unlike a real domain reload, which runs every static initializer again, only
            // writable static fields typed as a delegate, an engine object or an interface are
            // cleared; numbers, strings, collections and readonly fields keep their values across
            // Reset.
            Assembly stubs = typeof(Engine).Assembly;
            string stubsName = stubs.GetName().Name;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm == stubs || asm.IsDynamic) continue;
                bool refs = false;
                foreach (AssemblyName an in asm.GetReferencedAssemblies())
                {
                    if (an.Name == stubsName) { refs = true; break; }
                }
                if (!refs) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null || t.ContainsGenericParameters) continue;
                    FieldInfo[] fields;
                    try { fields = t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly); }
                    catch (Exception) { continue; }
                    foreach (FieldInfo f in fields)
                    {
                        if (f.IsLiteral || f.IsInitOnly) continue;
                        Type ft = f.FieldType;
                        if (!(typeof(Delegate).IsAssignableFrom(ft) || typeof(Object).IsAssignableFrom(ft) || ft.IsInterface)) continue;
                        try { f.SetValue(null, null); }
                        catch (Exception) { }
                    }
                }
            }
        }

        /// <summary>
        /// Each step calls only Start and then Update on behaviours; Unity also runs FixedUpdate
        /// and LateUpdate every frame, and neither is looked up or called here.
        /// </summary>
        public static void Step(float dt)
        {
            _inStep = true;
            try
            {
                _frame++;
                _now += dt;
                Time.BeginFrame(dt);
                Input.ProcessPointer();
                MonoBehaviour[] snapshot = _behaviours.ToArray();
                foreach (MonoBehaviour mb in snapshot)
                {
                    if (mb._started || !mb.isActiveAndEnabled) continue;
                    mb._started = true;
                    MethodInfo m = Messages.Get(mb.GetType()).Start;
                    if (m == null) continue;
                    object r = Messages.Call(mb, m, null);
                    if (r is System.Collections.IEnumerator e) mb.StartCoroutine(e);
                }
                snapshot = _behaviours.ToArray();
                foreach (MonoBehaviour mb in snapshot)
                {
                    if (!mb._started || !mb.isActiveAndEnabled) continue;
                    if (!mb._updateResolved)
                    {
                        mb._updateResolved = true;
                        MethodInfo m = Messages.Get(mb.GetType()).Update;
                        // An Update that returns something other than void is never called, and
                        // nothing is logged; Unity reports an error for an Update written as a
                        // coroutine.
                        if (m != null && m.ReturnType == typeof(void)) mb._update = (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
                    }
                    if (mb._update == null) continue;
                    try { mb._update(); }
                    catch (Exception ex) { Report(ex, mb, "Update"); }
                }
                Coroutines.Tick();
                Invokes.Tick();
                foreach (Animator a in _animators.ToArray()) a.Advance(dt);
                Input.EndFrame();
                for (int i = _timedDestroy.Count - 1; i >= 0; i--)
                {
                    if (_timedDestroy[i].Key <= _now + 1e-5)
                    {
                        _pendingDestroy.Add(_timedDestroy[i].Value);
                        _timedDestroy.RemoveAt(i);
                    }
                }
                FlushDestroys();
                if (_behavioursDirty)
                {
                    _behaviours.RemoveAll(b => b._destroyed);
                    _animators.RemoveAll(a => a._destroyed);
                    _behavioursDirty = false;
                }
            }
            finally
            {
                _inStep = false;
            }
        }

        public static void Run(float seconds)
        {
            double done = 0;
            while (done < seconds - 1e-5)
            {
                Step(FrameTime);
                done += FrameTime;
            }
        }

        public static void SetPointer(float x, float y, bool down)
        {
            Input.QueuePointer(x, y, down);
        }

        public static void PressKey(KeyCode key)
        {
            Input.QueueKey(key);
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb.isActiveAndEnabled) continue;
                MethodInfo m = Messages.Get(mb.GetType()).OnApplicationPause;
                if (m != null) Messages.Call(mb, m, new object[] { paused });
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in _behaviours.ToArray())
            {
                if (!mb.isActiveAndEnabled) continue;
                MethodInfo m = Messages.Get(mb.GetType()).OnApplicationQuit;
                if (m != null) Messages.Call(mb, m, null);
            }
        }

        internal static void Report(Exception ex, Component where, string method)
        {
            if (ex is TargetInvocationException tie && tie.InnerException != null) ex = tie.InnerException;
            Exceptions.Add(ex);
            string who = where == null ? "" : where.GetType().Name + "." + method + " on '" + where.name + "': ";
            Console.Error.WriteLine("[exception] " + who + ex);
        }

        internal static void Register(GameObject go)
        {
            go._serial = ++_serial;
            _objects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb) _behaviours.Add(mb);
            if (c is Animator a) _animators.Add(a);
        }

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            List<Object> list = new List<Object>();
            foreach (GameObject go in _objects)
            {
                if (go._destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go._components)
                {
                    if (!c._destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list;
        }

        // Awake (once), then OnEnable if the behaviour is enabled; the object is active in the hierarchy.
        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb._destroyed) return;
            MessageTable t = Messages.Get(mb.GetType());
            if (!mb._awoken)
            {
                mb._awoken = true;
                if (t.Awake != null) Messages.Call(mb, t.Awake, null);
            }
            if (mb._destroyed || !mb._enabled || mb._enabledState || !mb._gameObject.activeInHierarchy) return;
            mb._enabledState = true;
            if (t.OnEnable != null) Messages.Call(mb, t.OnEnable, null);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb._enabledState) return;
            mb._enabledState = false;
            MessageTable t = Messages.Get(mb.GetType());
            if (t.OnDisable != null) Messages.Call(mb, t.OnDisable, null);
        }

        // Runs Awake/OnEnable down a hierarchy that just became active.
        internal static void ActivateTree(GameObject go)
        {
            if (go._destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go._components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb) AwakeAndEnable(mb);
                else if (c is Animator a) a.EnterDefault();
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child._gameObject._activeSelf) ActivateTree(child._gameObject);
            }
        }

        // Runs OnDisable down a hierarchy that just became inactive, and stops its coroutines.
        internal static void DeactivateTree(GameObject go)
        {
            if (go._destroyed) return;
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Disable(mb);
                }
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (child._gameObject._activeSelf) DeactivateTree(child._gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            // With no delay, a Destroy made outside Step takes effect at once; in Unity, Destroy
            // always waits until the current frame's Update loop has finished.
            if (t > 0f) _timedDestroy.Add(new KeyValuePair<double, Object>(_now + t, obj));
            else if (_inStep) { if (!_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj); }
            else DestroyNow(obj);
        }

        private static void FlushDestroys()
        {
            while (_pendingDestroy.Count > 0)
            {
                Object[] list = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        /// <summary>
        /// No OnDestroy message is sent for a destroyed game object or component here; Unity calls
        /// OnDestroy on each destroyed behaviour that had been awoken.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                DestroyTree(go);
                if (go._transform._parent != null) go._transform._parent._children.Remove(go._transform);
                go._transform._parent = null;
            }
            else if (obj is Transform tr)
            {
                // Destroying a Transform destroys its whole game object here; Unity refuses to
                // destroy a Transform component and logs an error instead.
                DestroyNow(tr._gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Disable(mb);
                }
                Invokes.Cancel(c as MonoBehaviour, null);
                c._destroyed = true;
                if (c._gameObject != null) c._gameObject._components.Remove(c);
                _behavioursDirty = true;
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go._transform._children.ToArray()) DestroyTree(child._gameObject);
            foreach (Component c in go._components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb, null);
                }
                c._destroyed = true;
            }
            go._destroyed = true;
            _objects.Remove(go);
            _behavioursDirty = true;
        }

        // Every MonoBehaviour of the object (and its children when broadcasting) with a method of that name.
        internal static bool SendMessage(GameObject go, string methodName, object[] args, bool broadcast)
        {
            if (go == null || go._destroyed) return false;
            bool found = false;
            foreach (Component c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb._destroyed) continue;
                MethodInfo m = Messages.FindAny(mb.GetType(), methodName, args == null ? 0 : args.Length);
                if (m == null && args != null) m = Messages.FindAny(mb.GetType(), methodName, 0);
                if (m == null) continue;
                found = true;
                Messages.Call(mb, m, m.GetParameters().Length == 0 ? null : args);
            }
            if (!broadcast) return found;
            foreach (Transform child in go._transform._children.ToArray())
            {
                if (SendMessage(child._gameObject, methodName, args, true)) found = true;
            }
            return found;
        }
    }

    internal sealed class MessageTable
    {
        public MethodInfo Awake, OnEnable, OnDisable, Start, Update;
        public MethodInfo OnMouseDown, OnMouseDrag, OnMouseUp;
        public MethodInfo OnApplicationPause, OnApplicationQuit;
    }

    // Unity messages found by name on the component's type and its bases (most derived wins).
    internal static class Messages
    {
        private static readonly Dictionary<Type, MessageTable> _tables = new Dictionary<Type, MessageTable>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _any = new Dictionary<(Type, string, int), MethodInfo>();

        public static MessageTable Get(Type t)
        {
            if (_tables.TryGetValue(t, out MessageTable table)) return table;
            table = new MessageTable
            {
                Awake = FindAny(t, "Awake", 0),
                OnEnable = FindAny(t, "OnEnable", 0),
                OnDisable = FindAny(t, "OnDisable", 0),
                Start = FindAny(t, "Start", 0),
                Update = FindAny(t, "Update", 0),
                OnMouseDown = FindAny(t, "OnMouseDown", 0),
                OnMouseDrag = FindAny(t, "OnMouseDrag", 0),
                OnMouseUp = FindAny(t, "OnMouseUp", 0),
                OnApplicationPause = FindAny(t, "OnApplicationPause", 1, typeof(bool)),
                OnApplicationQuit = FindAny(t, "OnApplicationQuit", 0),
            };
            _tables[t] = table;
            return table;
        }

        public static MethodInfo FindAny(Type type, string name, int argCount, Type argType = null)
        {
            var key = (type, name, argCount);
            if (argType == null && _any.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsAbstract || m.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length != argCount) continue;
                    if (argType != null && ps[0].ParameterType != argType) continue;
                    found = m;
                    break;
                }
                if (found != null) break;
            }
            if (argType == null) _any[key] = found;
            return found;
        }

        public static object Call(Component target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Engine.Report(e.InnerException ?? e, target, m.Name);
                return null;
            }
            catch (ArgumentException e)
            {
                Engine.Report(e, target, m.Name);
                return null;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }

        internal static void BeginFrame(float dt)
        {
            // deltaTime is the host's dt unchanged; Unity scales it by Time.timeScale and caps it
            // at Time.maximumDeltaTime.
            deltaTime = dt;
        }

        internal static void ResetState()
        {
            deltaTime = 0f;
        }
    }
}
