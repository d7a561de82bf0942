// Part of the Unity engine stand-in: Application, Debug, inspector attributes and small enums.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        // env GAME_DATA if set, else "<program folder>/data"; read (and created) on every call.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        // NotReachable when env GAME_OFFLINE=1 (read on every call).
        public static NetworkReachability internetReachability
        {
            get
            {
                return Environment.GetEnvironmentVariable("GAME_OFFLINE") == "1"
                    ? NetworkReachability.NotReachable
                    : NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }
    }

    // Writes to standard error.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
