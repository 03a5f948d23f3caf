// Engine stand-in (Unity): time, input, log, application, screen, player prefs, resources and the
// script attributes. Input and screen come from the host (EngineHost); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public static class Time {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        /// <summary>
        /// deltaTime here is the host's delta times timeScale with no upper limit, unlike Unity,
        /// which caps it at Time.maximumDeltaTime.
        /// </summary>
        internal static void Advance(float delta) {
            frameCount++;
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            time += deltaTime;
        }

        internal static void Reset() {
            time = deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input {
        private static Touch[] frameTouches = new Touch[0];
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount => multiTouchEnabled ? frameTouches.Length : Math.Min(frameTouches.Length, 1);
        public static Touch[] touches => frameTouches.Take(touchCount).ToArray();
        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void Feed(Touch[] touchesOfFrame, IEnumerable<KeyCode> keys) {
            frameTouches = touchesOfFrame ?? new Touch[0];
            keysDown.Clear();
            if (keys != null) keysDown.UnionWith(keys);
        }

        internal static void EndFrame() {
            frameTouches = new Touch[0];
            keysDown.Clear();
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug {
        /// <summary>
        /// Always false in this stub, unlike Unity, where it is true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored in this stub; Unity uses it to point at that object from
        /// the editor's console.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        private static void Write(LogType type, object message, string stackTrace = "") {
            string text = message == null ? "Null" : message.ToString();
            EngineHost.Log?.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stackTrace ?? string.Empty, type);
        }
    }

    public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage {
        Chinese = 6, Danish = 8, Dutch = 9, English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21,
        Japanese = 22, Korean = 23, Portuguese = 28, Russian = 30, Spanish = 34, Swedish = 35, Turkish = 37,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>The device's language, platform and the link the app was opened with, as the host sets them.</summary>
        public static SystemLanguage systemLanguage => EngineHost.SystemLanguage;
        public static RuntimePlatform platform => EngineHost.Platform;
        public static string absoluteURL => EngineHost.AbsoluteURL;

        /// <summary>Whether an app on the device handles the link's scheme (the operating system's answer).</summary>
        public static bool CanOpenURL(string url) => EngineHost.InstalledApps.Any(scheme => url != null && url.StartsWith(scheme));

        public static event LogCallback logMessageReceived;

        /// <summary>Raised each time the app is opened or brought back with a link, the same link again included; absoluteURL then holds it.</summary>
        public static event Action<string> deepLinkActivated;

        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "town-player");
        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>
        /// Only stored: this stub paces no frame by it, since the host passes each frame's delta to
        /// EngineHost.Frame, whereas Unity aims its frame rate at this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        /// <summary>
        /// The link is only recorded in EngineHost.OpenedUrls and logged, unlike Unity, which hands
        /// it to the operating system to open.
        /// </summary>
        public static void OpenURL(string url) {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit() => Engine.quitRequested = true;

        /// <summary>Whether the build holds a scene of that name.</summary>
        public static bool CanStreamedLevelBeLoaded(string levelName) => Engine.registeredScenes.Exists(s => s.name == levelName);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        internal static void RaiseDeepLink(string url) => deepLinkActivated?.Invoke(url);
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

    public static class Screen {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
        /// <summary>
        /// Setting it only stores the value: nothing rotates and Screen.width and height stay as
        /// the host set them, unlike Unity, where the device turns the screen.
        /// </summary>
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath; written on Save and on quit.</summary>
    public static class PlayerPrefs {
        private sealed class Store {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data {
            get {
                if (store == null) {
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        internal static void Unload() { store = null; }

        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key) {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
        }

        public static void Save() {
            if (store == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
        }
    }

    /// <summary>Assets under a Resources folder: what the host registered per path, built once.</summary>
    public static class Resources {
        internal static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Reset() {
            registered.Clear();
            loaded.Clear();
        }

        public static Object Load(string path) {
            if (loaded.TryGetValue(path, out Object asset) && asset != null) return asset;
            if (!registered.TryGetValue(path, out Func<Object> build)) return null;
            asset = Engine.BuildAsset(build);
            loaded[path] = asset;
            return asset;
        }

        public static Object Load(string path, Type type) {
            Object asset = Load(path);
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public abstract class PropertyAttribute : Attribute { }

    public sealed class HeaderAttribute : PropertyAttribute {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public sealed class SpaceAttribute : PropertyAttribute {
        public readonly float height;
        public SpaceAttribute(float height) { this.height = height; }
    }

    public sealed class RangeAttribute : PropertyAttribute {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public interface ISerializationCallbackReceiver {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class SystemInfo {
        public static int systemMemorySize => EngineHost.SystemMemorySize;
    }

    public class TextAsset : Object {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    /// <summary>What the host (the program that plays the game) does in the engine's place.</summary>
    public static class EngineHost {
        public static TextWriter Log { get; set; } = Console.Out;
        public static List<string> OpenedUrls { get; } = new List<string>();

        // The device.
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;
        public static RuntimePlatform Platform { get; set; } = RuntimePlatform.Android;
        private static string absoluteURL = string.Empty;

        /// <summary>The link the app is opened or brought back with: setting one is an arrival through it.</summary>
        public static string AbsoluteURL {
            get => absoluteURL;
            set {
                absoluteURL = value;
                if (!string.IsNullOrEmpty(value)) Application.RaiseDeepLink(value);
            }
        }

        public static int SystemMemorySize { get; set; } = 4096;
        public static HashSet<string> InstalledApps { get; } = new HashSet<string>();
        public static HashSet<string> GrantedPermissions { get; } = new HashSet<string>();

        /// <summary>Every file under a Resources folder, as a text asset at its path without extension.</summary>
        public static void RegisterResourceFolder(string folder) {
            if (!Directory.Exists(folder)) return;
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) {
                string path = Path.ChangeExtension(Path.GetRelativePath(folder, file), null).Replace('\\', '/');
                RegisterResource(path, () => new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
            }
        }

        /// <summary>Drops every object, scene, resource and preference kept in memory and starts a new session.</summary>
        public static void Reset(string persistentDataPath, int screenWidth = 1024, int screenHeight = 768) {
            Engine.Reset();
            Resources.Reset();
            Time.Reset();
            Input.Feed(null, null);
            PlayerPrefs.Unload();
            OpenedUrls.Clear();
            AudioListener.volume = 1f;
            Billing.BillingStore.Reset();
            InstalledApps.Clear();
            GrantedPermissions.Clear();
            Android.Permission.asked.Clear();
            AbsoluteURL = string.Empty;
            SortingLayer.SetLayers("Default");
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            Screen.width = screenWidth;
            Screen.height = screenHeight;
        }

        /// <summary>Adds a scene to the build, in build order: building it creates the scene's objects with their fields set.</summary>
        public static void RegisterScene(string name, Action build) => Engine.registeredScenes.Add((name, build));

        /// <summary>What Resources.Load(path) returns: built once, as an asset that gets no messages.</summary>
        public static void RegisterResource(string path, Func<Object> build) => Resources.registered[path] = build;

        /// <summary>The project's sorting layers, in order; the first is "Default".</summary>
        public static void SetSortingLayers(params string[] names) => SortingLayer.SetLayers(names);

        /// <summary>Runs one frame with the touches and key presses given for it.</summary>
        public static void Frame(float deltaTime = 1f / 60f, Touch[] touches = null, params KeyCode[] keys) {
            Input.Feed(touches, keys);
            Engine.Frame(deltaTime);
        }

        /// <summary>Runs frames until the given time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f) {
            float end = Time.time + seconds;
            while (Time.time < end - 1e-4f && !HasQuit) Frame(deltaTime);
        }

        public static void Pause(bool paused) => Engine.Pause(paused);

        public static void Quit() => Engine.Quit();

        public static bool HasQuit => Engine.hasQuit;
    }
}
