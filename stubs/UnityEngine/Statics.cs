// Stand-in for Unity's static services: Time (simulated), Application (persistentDataPath from the
// UNITY_PERSISTENT_DATA_PATH setting, system language from UNITY_SYSTEM_LANGUAGE), Screen, Input
// (fed by the host), Debug (to standard output) and JsonUtility.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }

        public static float timeSinceLevelLoad
        {
            // Never reset in this stub, so it equals the total simulated time; Unity restarts it
            // at zero when a new scene loads.
            get { return time; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum SystemLanguage
    {
        English,
        German,
        French,
        Italian,
        Spanish
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static string identifier
        {
            get { return "com.game.idlemerge"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "data" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string language = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                return Enum.TryParse(language, out SystemLanguage value) ? value : SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            // Only logs the URL here; Unity hands it to the system to open.
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }

        public static float dpi
        {
            get { return 420f; }
        }

        public static int sleepTimeout;
    }

    public enum KeyCode
    {
        None,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        static KeyCode pressed;
        static bool tapped;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return tapped ? 1 : 0; }
        }

        public static bool anyKeyDown
        {
            get { return tapped || pressed != KeyCode.None; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed == key;
        }

        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        public static void Tap(Vector3 position)
        {
            tapped = true;
            mousePosition = position;
        }

        internal static void EndFrame()
        {
            pressed = KeyCode.None;
            tapped = false;
        }

        internal static void Reset()
        {
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            string at = (exception.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.StartsWith("at System.")) ?? "";
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + " " + at);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // System.Text.Json with IncludeFields writes public fields and public properties but
            // not private fields; Unity's JsonUtility writes public fields and private fields
            // marked SerializeField, and no properties.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}
