// Stand-in for Unity's runtime services: Time (driven by Host), Application, Screen, SystemInfo,
// QualitySettings, Input, Debug, PlayerPrefs (kept in a file under persistentDataPath), Resources
// (blank placeholders for art), SceneManager with AsyncOperation, and the attributes the scripts carry.
// Machine settings (data path, language, device model, screen) come from the host or the environment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { timeScale = 1f; time = deltaTime = unscaledTime = 0f; frameCount = 0; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage { Chinese, English, French, Japanese, Korean, Spanish }

    public static class Application
    {
        static string dataPath;
        /// <summary>Where the game keeps its files: set by the host, else $GAME_DATA_PATH, else a folder under the temp path.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = dataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(p);
                return p;
            }
            set { dataPath = value; PlayerPrefs.Reload(); }
        }
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string identifier = "com.example.game";
        public static int targetFrameRate = -1;
        public static void Quit() { }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }

    public static class SystemInfo
    {
        /// <summary>The device model, set by the host or from $DEVICE_MODEL.</summary>
        public static string deviceModel = Environment.GetEnvironmentVariable("DEVICE_MODEL") ?? "PC";
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class Input
    {
        static readonly HashSet<string> keysDown = new HashSet<string>();
        /// <summary>Host side: the key is down during the next frame only.</summary>
        public static void PressKey(string key) { keysDown.Add(key); }
        public static bool GetKeyDown(string key) { return keysDown.Contains(key); }
        internal static void Reset() { keysDown.Clear(); }
    }

    public static class Debug
    {
        /// <summary>Everything the scripts logged, newest last (the host may read or clear it).</summary>
        public static readonly List<string> Lines = new List<string>();
        static void Write(string kind, object m)
        {
            string s = kind + (m == null ? "Null" : m.ToString());
            lock (Lines) { Lines.Add(s); if (Lines.Count > 5000) Lines.RemoveRange(0, 1000); }
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('\t');
                        if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                return values;
            }
        }
        internal static void Reload() { values = null; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value)); }
    }

    public static class Resources
    {
        /// <summary>Art is not shipped: a blank placeholder of the asked type, named by its path. A prefab is a GameObject outside the scene, with the Animator the character skins read.</summary>
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject)) { GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(Animator)); Host.Unregister(go); return go; }
            Object o = (Object)Activator.CreateInstance(type);
            o.name = path;
            return o;
        }
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            Object[] found = Host.Objects.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
            Array a = Array.CreateInstance(type, found.Length);
            Array.Copy(found, a, found.Length);
            return (Object[])a;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static Scene active = new Scene { name = "", buildIndex = 0 };
        /// <summary>The scene names in build order, set by the host (a name not listed gets the next index).</summary>
        public static List<string> BuildScenes = new List<string>();
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int index) { Host.Load(() => Switch(Named(index), index)); }
        public static void LoadScene(string name) { Host.Load(() => Switch(name, Index(name))); }
        public static AsyncOperation LoadSceneAsync(int index) { return new AsyncOperation(() => Switch(Named(index), index)); }

        static string Named(int i) { return i < BuildScenes.Count ? BuildScenes[i] : "Scene" + i; }
        static int Index(string n) { int i = BuildScenes.IndexOf(n); return i >= 0 ? i : BuildScenes.Count; }

        static void Switch(string name, int index)
        {
            Host.UnloadScene();
            active = new Scene { name = name, buildIndex = index };
            Host.Build(() => sceneLoaded?.Invoke(active, LoadSceneMode.Single));
        }
        internal static void Reset() { active = new Scene { name = "", buildIndex = 0 }; sceneLoaded = null; }
    }
}

namespace UnityEngine
{
    /// <summary>A scene load in progress: progress reaches 0.9 on the next frame and the scene is
    /// switched in one frame after allowSceneActivation is true, as in the Unity player.</summary>
    public class AsyncOperation : YieldInstruction, IHostWait
    {
        readonly Action load;
        readonly int startFrame = Time.frameCount;
        bool loaded;
        public bool allowSceneActivation = true;
        internal AsyncOperation(Action load) { this.load = load; }
        internal AsyncOperation() { }
        public virtual float progress
        {
            get
            {
                if (loaded) return 1f;
                if (Time.frameCount <= startFrame) return 0f;
                if (allowSceneActivation) { loaded = true; Host.Load(load); return 1f; }
                return 0.9f;
            }
        }
        public bool isDone { get { return progress >= 1f; } }
        public bool keepWaiting { get { return !isDone; } }
    }
}
