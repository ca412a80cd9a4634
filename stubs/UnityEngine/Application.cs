// Stand-in for the Unity engine: Debug to the console, Application, PlayerPrefs in a file, Screen, SystemInfo, Input and crash reporting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        /// <summary>
        /// The context object is ignored; Unity's console uses it to highlight that object.
        /// </summary>
        public static void Log(object message, Object context)
        {
            Write(LogType.Log, message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception);
        }

        private static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            var line = type == LogType.Log ? text : type + ": " + text;
            if (type == LogType.Log)
            {
                Console.WriteLine(line);
            }
            else
            {
                Console.Error.WriteLine(line);
            }
            EngineHost.RaiseLogged(type, text);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        internal static string _persistentDataPath;

        /// <summary>The host's data folder (EngineHost.PersistentDataPath), else one in the temp folder for this process.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (string.IsNullOrEmpty(_persistentDataPath))
                {
                    _persistentDataPath = Path.Combine(Path.GetTempPath(), "engine-data-" + Environment.ProcessId);
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
        }

        /// <summary>The game is a mobile client: it runs as the Android player.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// A fixed value, not the identifier from the build settings as in Unity.
        /// </summary>
        public static string bundleIdentifier { get { return "com.telrania.dicelegends"; } }

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// Does not end the process as a Unity player would: it only logs, sets
        /// EngineHost.QuitRequested and raises EngineHost.Quit.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.RaiseQuit();
        }

        /// <summary>
        /// Only logs the address; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    /// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> _values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    var file = FilePath;
                    _values = File.Exists(file)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        internal static void Clear()
        {
            _values = null;
        }

        public static void Save()
        {
            if (_values != null)
            {
                File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            // Writes the file on every change, unlike Unity, which writes on Save or when the
            // application quits.
            Save();
        }

        private static string Get(string key, char type)
        {
            return Values.TryGetValue(key, out var value) && value.Length > 1 && value[0] == type ? value.Substring(2) : null;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        public static int GetInt(string key)
        {
            var text = Get(key, 'i');
            return text == null ? 0 : int.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static float GetFloat(string key)
        {
            var text = Get(key, 'f');
            return text == null ? 0f : float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetString(string key)
        {
            return Get(key, 's') ?? string.Empty;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 rather than the real display size; Camera takes its aspect ratio
        /// from these.
        /// </summary>
        public static int width { get { return 1920; } }

        public static int height { get { return 1080; } }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The machine name, where Unity gives the device's model.
        /// </summary>
        public static string deviceModel { get { return Environment.MachineName; } }

        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>No pointer position; a key or a mouse button release reads as such for the frame after the host makes it.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        internal static readonly System.Collections.Generic.HashSet<int> _mouseButtonsUp = new System.Collections.Generic.HashSet<int>();

        public static bool GetMouseButtonUp(int button)
        {
            return _mouseButtonsUp.Contains(button);
        }

        internal static readonly System.Collections.Generic.HashSet<KeyCode> _keysDown = new System.Collections.Generic.HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }
    }
}

namespace UnityEngine.CrashLog
{
    public static class CrashReporting
    {
        /// <summary>
        /// Only logs its arguments; no crash reporting is set up.
        /// </summary>
        public static void Init(string appId, string version, string userId)
        {
            Debug.Log(string.Format("CrashReporting.Init: app {0}, version {1}, user {2}", appId, version, userId));
        }
    }
}
