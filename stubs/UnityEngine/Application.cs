// Part of the Unity engine stand-in: Application, Debug, SystemInfo, inspector attributes and small enums.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        French = 14,
        German = 15,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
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

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static string temporaryCachePath
        {
            get { return Path.GetTempPath(); }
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

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static bool isMobilePlatform
        {
            get { return true; }
        }

        public static bool isFocused
        {
            get { return true; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static string identifier
        {
            get { return "com.standin.game"; }
        }

        public static string productName
        {
            get { return "Game"; }
        }

        public static string companyName
        {
            get { return "StandIn"; }
        }

        public static string unityVersion
        {
            get { return "2018.4.0f1"; }
        }

        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void OpenURL(string url)
        {
            StandIn.Log("Application", "OpenURL " + url);
        }

        public static void Quit()
        {
            StandIn.Log("Application", "Quit");
        }

        public static void Quit(int exitCode)
        {
            StandIn.Log("Application", "Quit " + exitCode);
        }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return "standin-device-0001"; }
        }

        public static string deviceModel
        {
            get { return "StandIn Device"; }
        }

        public static string deviceName
        {
            get { return "StandIn"; }
        }

        public static string operatingSystem
        {
            get { return "Android OS 9 / API-28"; }
        }

        public static int systemMemorySize
        {
            get { return 4096; }
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    // Writes to standard error.
    public static class Debug
    {
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        public static void Assert(bool condition)
        {
            if (!condition) LogError("Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition) LogError("Assertion failed: " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void Break()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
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

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip)
        {
            this.tooltip = tooltip;
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute()
        {
        }

        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute
    {
        public MultilineAttribute()
        {
        }

        public MultilineAttribute(int lines)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DisallowMultipleComponent : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    // One scene, built by the host; loading a scene only logs.
    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = "Main", buildIndex = 0 };
        }

        public static void LoadScene(string sceneName)
        {
            StandIn.Log("SceneManager", "LoadScene " + sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            StandIn.Log("SceneManager", "LoadScene " + sceneBuildIndex);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
