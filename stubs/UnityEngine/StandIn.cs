// Part of the Unity engine stand-in: the one-line log that every stand-in of an outside service writes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class StandIn
    {
        private static readonly object _lock = new object();

        // Every line logged since the last Engine.Reset, in order.
        public static List<string> Lines { get; } = new List<string>();

        public static void Log(string who, string what)
        {
            string line = "[stand-in] " + who + ": " + what;
            lock (_lock)
            {
                Lines.Add(line);
            }
            Console.Error.WriteLine(line);
        }

        internal static void Clear()
        {
            lock (_lock)
            {
                Lines.Clear();
            }
        }
    }
}
