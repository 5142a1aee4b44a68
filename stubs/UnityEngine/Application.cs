// Stand-in for UnityEngine's player services: Application, Debug, Time, Input, Screen, SystemInfo, PlayerPrefs, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11
    }

    public enum SystemLanguage
    {
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        English = 10,
        Japanese = 22,
        Portuguese = 28
    }

    public static class Application
    {
        static string dataFolder;

        /// <summary>
        /// The host points this at its --data folder and tests at a temporary one.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataFolder == null)
                {
                    // Unity picks a per-app folder itself; this stub falls back to a game-data
                    // folder under the system temp folder and creates the folder on every read.
                    dataFolder = Path.Combine(Path.GetTempPath(), "game-data");
                }
                Directory.CreateDirectory(dataFolder);
                return dataFolder;
            }
            internal set { dataFolder = Path.GetFullPath(value); }
        }

        public static string dataPath
        {
            // Here this is the folder holding this assembly, rather than Unity's game data folder.
            get { return Path.GetDirectoryName(typeof(Application).Assembly.Location); }
        }

        public static string identifier
        {
            // A fixed value in this stub; Unity gives the bundle identifier from the player
            // settings.
            get { return "com.example.shooter"; }
        }

        public static RuntimePlatform platform
        {
            // Always Android here, where Unity reports the platform it runs on.
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// Only stored in this stub, starting at 0; Unity starts at -1 and uses the value to pace
        /// frames.
        /// </summary>
        public static int targetFrameRate { get; set; }

        /// <summary>
        /// Follows LANG: ja, zh_CN, zh_TW and pt pick their language, anything else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                if (lang.StartsWith("ja"))
                {
                    return SystemLanguage.Japanese;
                }
                if (lang.StartsWith("zh_CN"))
                {
                    return SystemLanguage.ChineseSimplified;
                }
                if (lang.StartsWith("zh_TW"))
                {
                    return SystemLanguage.ChineseTraditional;
                }
                if (lang.StartsWith("pt"))
                {
                    return SystemLanguage.Portuguese;
                }
                return SystemLanguage.English;
            }
        }

        /// <summary>
        /// The phone would open the link; here it is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("OpenURL " + url);
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// The player quits at the end of this frame.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.QuitRequested = true;
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
        }

        public static readonly ILogger unityLogger = new Logger();

        public static void Log(object message)
        {
            Write("Log", message, false);
        }

        public static void LogWarning(object message)
        {
            Write("Warning", message, false);
        }

        public static void LogError(object message)
        {
            Write("Error", message, true);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception", exception, true);
        }

        /// <summary>
        /// Every line goes to Player.log; errors and exceptions also to stderr.
        /// </summary>
        static void Write(string kind, object message, bool isError)
        {
            if (!unityLogger.logEnabled)
            {
                return;
            }
            string line = (kind == "Log" ? string.Empty : kind + ": ") + message;
            try
            {
                File.AppendAllText(Path.Combine(Application.persistentDataPath, "Player.log"), line + "\n");
            }
            catch (IOException)
            {
            }
            if (isError)
            {
                Console.Error.WriteLine(line);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        /// <summary>
        /// Frames advance by the step the caller hands in, not by measured time, so even
        /// realtimeSinceStartup moves only in those steps, unlike Unity's real clock.
        /// </summary>
        internal static void BeginFrame(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }

        internal static void ResetClock()
        {
            time = 0f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        Tab = 9,
        Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static int touchCount
        {
            // Always 0 in this stub, unlike Unity, which counts the fingers on the screen.
            get { return 0; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            down.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1334 by 750 whatever the orientation, while Unity reports the current
            // screen.
            get { return 1334; }
        }

        public static int height
        {
            get { return 750; }
        }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool fullScreen { get; set; } = true;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Stable for one data folder, as a device id is for one phone.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Application.persistentDataPath));
                    return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
                }
            }
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in persistentDataPath, one map per value type, written on each change.
    /// </summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Store Values
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }

        internal static void Reload()
        {
            store = null;
        }

        /// <summary>
        /// A key holds one value: setting it as one type drops it from the others.
        /// </summary>
        static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static void SetInt(string key, int value)
        {
            DeleteFromAll(key);
            Values.ints[key] = value;
            Save();
        }

        public static void SetFloat(string key, float value)
        {
            DeleteFromAll(key);
            Values.floats[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            DeleteFromAll(key);
            Values.strings[key] = value;
            Save();
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            float value;
            return Values.floats.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            if (DeleteFromAll(key))
            {
                Save();
            }
        }

        static bool DeleteFromAll(string key)
        {
            return Values.ints.Remove(key) | Values.floats.Remove(key) | Values.strings.Remove(key);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// The public fields of obj as a JSON object.
        /// </summary>
        public static string ToJson(object obj)
        {
            // System.Text.Json also writes public properties and skips private [SerializeField]
            // fields, while Unity's JsonUtility writes only the fields Unity serializes.
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
