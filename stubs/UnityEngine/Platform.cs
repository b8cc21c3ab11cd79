// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): scene loading, Application, Screen,
// Debug, Input (fed by the host), PlayerPrefs (a file), Resources/TextAsset, and the Android bridge types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Stand-in extra: set by the host; builds the named scene's objects.</summary>
        public static Action<string> SceneBuilder;
        static readonly List<AsyncOperation> queue = new List<AsyncOperation>();
        static Scene active;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => queue.Add(new AsyncOperation { sceneName = sceneName, sync = true });
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            queue.Add(op);
            return op;
        }

        // Start of a frame: a synchronous load goes first; async loads go in order, each held while its
        // allowSceneActivation is false.
        internal static void ProcessPending()
        {
            if (queue.Count == 0) return;
            var op = queue.Find(q => q.sync) ?? (queue[0].allowSceneActivation ? queue[0] : null);
            if (op == null) return;
            queue.Remove(op);
            World.DestroyScene();
            active = new Scene { name = op.sceneName };
            World.hold++;
            try { SceneBuilder?.Invoke(op.sceneName); }
            catch (Exception e) { Console.Error.WriteLine("Exception in SceneBuilder(" + op.sceneName + "): " + e); }
            finally { World.hold--; }
            World.ActivateAll();
            op.isDone = true;
        }

        internal static void ResetState()
        {
            queue.Clear();
            active = default;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool sync;
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public enum RuntimePlatform { Android, LinuxPlayer }

    public static class Application
    {
        /// <summary>
        /// This stub always reports LinuxPlayer. Unity reports the platform the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from the GAME_DATA_DIR environment variable or a GameData
                // folder under the working directory, and it is created on every read. Unity gives
                // a fixed per-platform folder.
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 here, whatever the display. Unity reports the real
        /// screen size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class QualitySettings { public static int vSyncCount { get; set; } = 1; }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
        /// <summary>
        /// This stub draws nothing. Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // One pointer (mouse button 0), fed by the host between frames.
    public static class Input
    {
        static bool pressed, wasDown, wasUp, down, up;
        static Vector3 pos, framePos;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => framePos;
        /// <summary>
        /// Only button 0 is ever reported here, so buttons 1 and 2 always read false. Unity also
        /// reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && (pressed || down);
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        /// <summary>Stand-in extra: the host presses, moves or releases the one finger.</summary>
        public static void SetTouch(bool isPressed, Vector3 screenPosition)
        {
            if (isPressed && !pressed) wasDown = true;
            if (!isPressed && pressed) wasUp = true;
            pressed = isPressed;
            pos = screenPosition;
        }

        internal static void BeginFrame()
        {
            down = wasDown; up = wasUp; wasDown = wasUp = false;
            framePos = pos;
        }

        internal static void Reset()
        {
            pressed = wasDown = wasUp = down = up = false;
            pos = framePos = Vector3.zero;
            multiTouchEnabled = true;
        }
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json, written on every change.
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Store S
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) ?? new Store() : new Store();
                return store;
            }
        }

        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; Save(); }
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(S, options));
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        internal static void Reset() => store = null;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        // Reads <app folder>/Resources/<path>.* (text assets only).
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var f in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
                return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } as T;
            return null;
        }
    }

    // The native Android bridge: calls are accepted and do nothing off Android; listener proxies are kept.
    public class AndroidJavaObject : IDisposable
    {
        public readonly List<AndroidJavaProxy> proxies = new List<AndroidJavaProxy>();
        public AndroidJavaObject(string className, params object[] args) { Keep(args); }
        public void Call(string methodName, params object[] args) => Keep(args);
        public T Call<T>(string methodName, params object[] args) { Keep(args); return Make<T>(methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Keep(args); return Make<T>(methodName); }
        public T GetStatic<T>(string fieldName) => Make<T>(fieldName);
        public void Dispose() { }
        void Keep(object[] args) { if (args != null) foreach (var a in args) if (a is AndroidJavaProxy p) proxies.Add(p); }
        // An object result is a fresh bridge object (not null), so chained calls work as on a device.
        static T Make<T>(string name) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default;
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
