// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): scene loading, Application, Screen,
// Debug, Input (fed by the host), PlayerPrefs (a file), Resources/TextAsset, and the Android bridge types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Stand-in extra: set by the host; builds the named scene's objects.</summary>
        public static Action<string> SceneBuilder;
        static readonly List<string> buildOrder = new List<string>();
        static readonly List<AsyncOperation> queue = new List<AsyncOperation>();
        static Scene active;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => queue.Add(new AsyncOperation { sceneName = sceneName, sync = true });
        public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex));
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation { sceneName = sceneName };
            queue.Add(op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex));

        static string NameOf(int index) => index >= 0 && index < buildOrder.Count ? buildOrder[index] : index.ToString();
        static int IndexOf(string name)
        {
            if (!buildOrder.Contains(name)) buildOrder.Add(name);
            return buildOrder.IndexOf(name);
        }

        // Start of a frame: a synchronous load goes first; async loads go in order, each held while its
        // allowSceneActivation is false (progress 0.9).
        internal static void ProcessPending()
        {
            if (queue.Count == 0) return;
            foreach (var q in queue) q.progress = 0.9f;
            var op = queue.Find(q => q.sync) ?? (queue[0].allowSceneActivation ? queue[0] : null);
            if (op == null) return;
            queue.Remove(op);
            World.DestroyScene();
            active = new Scene { name = op.sceneName, buildIndex = IndexOf(op.sceneName) };
            World.hold++;
            try { SceneBuilder?.Invoke(op.sceneName); }
            catch (Exception e) { Console.Error.WriteLine("Exception in SceneBuilder(" + op.sceneName + "): " + e); }
            finally { World.hold--; }
            World.ActivateAll();
            op.progress = 1f;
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
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
        public static void Quit() => Debug.Log("Application.Quit");
    }

    public static class Screen
    {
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
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    // One pointer, fed by the host between frames; mouse button 0 and touch 0 show the same finger.
    public static class Input
    {
        static bool pressed, wasDown, wasUp, down, up;
        static Vector3 pos, lastPos, framePos;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition => framePos;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && (pressed || down);
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static int touchCount => pressed || down || up ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            var delta = framePos - lastPos;
            var phase = down ? TouchPhase.Began : up ? TouchPhase.Ended : delta.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = framePos, deltaPosition = delta, phase = phase };
        }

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
            lastPos = framePos; framePos = pos;
            if (down) lastPos = framePos;
        }

        internal static void Reset()
        {
            pressed = wasDown = wasUp = down = up = false;
            pos = lastPos = framePos = Vector3.zero;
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

        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; Save(); }
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        public static void DeleteAll() { store = new Store(); Save(); }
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
        public readonly string className;
        public readonly List<AndroidJavaProxy> proxies = new List<AndroidJavaProxy>();
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Keep(args); }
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
