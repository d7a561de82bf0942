// Part of the Unity engine stand-in: coroutines, yield instructions and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Routine _routine;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    // There is nothing to load or download: every operation is done when it is made.
    public class AsyncOperation : YieldInstruction
    {
    }

    internal sealed class Routine
    {
        public MonoBehaviour Owner;
        public IEnumerator Root;
        public string MethodName;
        public readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        public Coroutine Handle;
        public bool Done;
        public int ResumeFrame;
        public double ResumeTime = -1;
        public Routine WaitFor;
    }

    internal static class Coroutines
    {
        private static readonly List<Routine> _routines = new List<Routine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator e, string methodName)
        {
            if (e == null) return null;
            if (owner._destroyed || owner._gameObject == null || !owner._gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Error: Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { Owner = owner, Root = e, MethodName = methodName };
            r.Handle = new Coroutine { _routine = r };
            r.Stack.Push(e);
            _routines.Add(r);
            Advance(r);
            return r.Handle;
        }

        // Runs the routine to its next yield and records what it waits for.
        private static void Advance(Routine r)
        {
            while (!r.Done)
            {
                if (r.Stack.Count == 0)
                {
                    r.Done = true;
                    // Whoever waits on this coroutine goes on in the same frame.
                    foreach (Routine waiter in _routines.ToArray())
                    {
                        if (waiter.WaitFor == r && !waiter.Done)
                        {
                            waiter.WaitFor = null;
                            Advance(waiter);
                        }
                    }
                    return;
                }
                IEnumerator top = r.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    r.Done = true;
                    Engine.Report(ex, r.Owner, "coroutine " + (r.MethodName ?? r.Root.GetType().Name));
                    return;
                }
                if (r.Done) return;
                if (!more)
                {
                    r.Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds w)
                {
                    // The wait counts the step clock, which only Step's dt advances and no time
                    // scale changes; Unity's WaitForSeconds counts scaled time, so Time.timeScale
                    // stretches or freezes it.
                    r.ResumeTime = Engine._now + w._seconds;
                    r.ResumeFrame = Engine._frame + 1;
                    return;
                }
                if (y is IEnumerator nested)
                {
                    r.Stack.Push(nested);
                    continue;
                }
                if (y is Coroutine c)
                {
                    if (c._routine == null || c._routine.Done) continue;
                    r.WaitFor = c._routine;
                    return;
                }
                if (y is AsyncOperation) continue;
                r.ResumeFrame = Engine._frame + 1;
                return;
            }
        }

        public static void Tick()
        {
            foreach (Routine r in _routines.ToArray())
            {
                if (r.Done) continue;
                if (r.Owner._destroyed || !r.Owner._gameObject.activeInHierarchy)
                {
                    r.Done = true;
                    continue;
                }
                if (r.WaitFor != null)
                {
                    if (!r.WaitFor.Done) continue;
                    r.WaitFor = null;
                    Advance(r);
                    continue;
                }
                if (Engine._frame < r.ResumeFrame) continue;
                if (r.ResumeTime >= 0 && Engine._now + 1e-5 < r.ResumeTime) continue;
                r.ResumeTime = -1;
                Advance(r);
            }
            _routines.RemoveAll(x => x.Done);
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (Routine r in _routines)
            {
                if (ReferenceEquals(r.Owner, owner)) r.Done = true;
            }
        }

        public static void Clear()
        {
            foreach (Routine r in _routines) r.Done = true;
            _routines.Clear();
        }
    }

    internal static class Invokes
    {
        private sealed class Entry
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Repeat;
            public bool Cancelled;
        }

        private static readonly List<Entry> _entries = new List<Entry>();

        public static void Add(MonoBehaviour target, string method, float delay, float repeat)
        {
            // As with coroutine waits, the delay is counted on the step clock with no time scale;
            // Unity's Invoke counts scaled time.
            _entries.Add(new Entry { Target = target, Method = method, Due = Engine._now + Math.Max(0f, delay), Repeat = repeat });
        }

        public static void Cancel(MonoBehaviour target, string method)
        {
            if (target == null) return;
            foreach (Entry e in _entries)
            {
                if (ReferenceEquals(e.Target, target) && (method == null || e.Method == method)) e.Cancelled = true;
            }
        }

        // Invokes still run on a disabled behaviour or an inactive object, as in Unity; not on a destroyed one.
        public static void Tick()
        {
            foreach (Entry e in _entries.ToArray())
            {
                if (e.Cancelled) continue;
                if (e.Target._destroyed)
                {
                    e.Cancelled = true;
                    continue;
                }
                if (Engine._now + 1e-5 < e.Due) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat;
                else e.Cancelled = true;
                MethodInfo m = Messages.FindAny(e.Target.GetType(), e.Method, 0);
                if (m == null)
                {
                    Console.Error.WriteLine("Error: Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    continue;
                }
                Messages.Call(e.Target, m, null);
            }
            _entries.RemoveAll(x => x.Cancelled);
        }

        public static void Clear()
        {
            _entries.Clear();
        }
    }
}
