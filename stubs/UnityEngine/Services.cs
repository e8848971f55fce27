// Stand-ins for Unity's player services: Time, Input, Screen, Camera, Application (the Android player), Debug,
// PlayerPrefs (kept in a file), SceneManager, yield instructions, AndroidJavaClass/Object (print what they are asked).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime, timeScale = 1, fixedDeltaTime = 0.02f;
        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public enum KeyCode { None = 0, Space = 32 }

    public static class Input
    {
        static bool held, wasHeld;
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        /// <summary>Host input: pointer position in screen pixels and whether the button is held this frame.</summary>
        public static void SetPointer(Vector3 screen, bool down) { mousePosition = screen; held = down; }
        public static void PressKey(KeyCode k) => keys.Add(k);
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && held;
        public static bool GetMouseButtonDown(int b) => b == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int b) => b == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode k) => keys.Contains(k);
        internal static void EndFrame() { wasHeld = held; keys.Clear(); }
    }

    public struct Resolution { public int width, height; }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
    public static class Screen
    {
        public static int width = 1080, height = 1920, sleepTimeout;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main
        {
            get
            {
                Camera first = null;
                // With no camera tagged MainCamera this falls back to the first camera found,
                // while Unity's Camera.main gives null.
                foreach (var c in Engine.Find<Camera>(false)) { if (c.CompareTag("MainCamera")) return c; first ??= c; }
                return first;
            }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            float unit = orthographicSize * 2 / Screen.height;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = transform.position;
            float unit = orthographicSize * 2 / Screen.height;
            return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
    }

    public enum RuntimePlatform { WindowsEditor = 7, Android = 11, WebGLPlayer = 17 }

    public static class Application
    {
        /// <summary>
        /// The platform is fixed to Android and isEditor to false, whatever the host runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static string identifier = "com.games.merge";
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also writes public properties and follows objects by reference, unlike
        /// Unity's JsonUtility, which writes only serialized fields.
        /// </summary>
        public static string ToJson(object o) => JsonConvert.SerializeObject(o);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier => PlayerPrefs.DeviceId;
    }

    public class Logger { public bool logEnabled = true; }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        /// <summary>Where the log goes: stderr unless the host sets a writer (a file).</summary>
        public static TextWriter Output = Console.Error;
        static void Write(string kind, object m) { if (unityLogger.logEnabled) Output.WriteLine(kind + m); }
        public static void Log(object m) => Write("", m);
        public static void LogError(object m) => Write("Error: ", m);
        public static void LogException(Exception e) => Output.WriteLine("Exception: " + e);
        public static void DrawLine(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c = default, float d = 0) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        /// <summary>Folder of the prefs file: the GAME_DATA_DIR setting, else a folder under the user's home.</summary>
        public static string Folder = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".merge-defence");
        static string FilePath => Path.Combine(Folder, "playerprefs.json");
        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return values;
            }
        }
        internal static string DeviceId
        {
            get
            {
                if (!HasKey("__device")) SetString("__device", Guid.NewGuid().ToString("N"));
                return GetString("__device");
            }
        }
        public static bool HasKey(string k) => Values.ContainsKey(k);
        public static int GetInt(string k, int d = 0) => Values.TryGetValue(k, out var v) && (v is long || v is int) ? Convert.ToInt32(v) : d;
        public static float GetFloat(string k, float d = 0) => Values.TryGetValue(k, out var v) && (v is double || v is float) ? Convert.ToSingle(v) : d;
        public static string GetString(string k, string d = "") => Values.TryGetValue(k, out var v) && v is string s ? s : d;
        public static void SetInt(string k, int v) => Values[k] = (long)v;
        public static void SetFloat(string k, float v) => Values[k] = (double)v;
        public static void SetString(string k, string v) => Values[k] = v;
        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone => done;
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string name, params object[] args) { className = name; Console.WriteLine("Android: new " + name + " " + string.Join(", ", args)); }
        public T Call<T>(string method, params object[] args) { Console.WriteLine("Android: " + className + "." + method + "(" + string.Join(", ", args) + ")"); return Make<T>(method); }
        public void Call(string method, params object[] args) => Call<object>(method, args);
        public T GetStatic<T>(string field) => Make<T>(field);
        public T CallStatic<T>(string method, params object[] args) { Console.WriteLine("Android: " + className + "." + method + "(" + string.Join(", ", args) + ")"); return Make<T>(method); }
        /// <summary>
        /// A call typed string returns the method or field name itself, an AndroidJavaObject type
        /// gets a new object named that way, and any other type gets its default, so nothing real
        /// is ever returned.
        /// </summary>
        static T Make<T>(string what) => typeof(T) == typeof(string) ? (T)(object)what : typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(what) : default;
        public override string ToString() => className;
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string name) : base(name) { } }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Unloads what is not DontDestroyOnLoad and has the host build the named scene, one frame later.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            Loader.Pending.Add((name, op));
            return op;
        }
    }
    public static class Loader
    {
        internal static readonly List<(string, AsyncOperation)> Pending = new List<(string, AsyncOperation)>();
        /// <summary>Called by the host between frames: builds the scenes asked for.</summary>
        public static bool Run()
        {
            if (Pending.Count == 0) return false;
            var (name, op) = Pending[0];
            Pending.RemoveAt(0);
            Engine.UnloadScene();
            Engine.SceneBuilder?.Invoke(name);
            op.done = true;
            return true;
        }
    }
}
