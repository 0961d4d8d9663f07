// Stand-ins for Unity's static services: Time, Input (as the host sets it), Screen, Application
// (paths, platform, level loading), Debug (to the console), PlayerPrefs and QualitySettings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime = Player.DefaultDeltaTime;
        public static float timeScale = 1f;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        /// <summary>
        /// Unity's smoothDeltaTime is a smoothed deltaTime; this stub returns the current frame's
        /// deltaTime unchanged.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        internal static float levelLoadTime;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition;
        /// The characters typed this frame, as the host sets them.
        public static string inputString = "";
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static bool multiTouchEnabled = true;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        /// <summary>
        /// Unity's GetAxis applies an axis's sensitivity and gravity smoothing and GetAxisRaw does
        /// not; here both return the same value, the one last given to SetAxis, or 0 for a name
        /// never set.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        public static Touch GetTouch(int index) { return touchList[index]; }

        // The host's part: keys and buttons go down in the next frame and stay held until released.
        public static void PressKey(KeyCode key) { if (held.Add(key)) down.Add(key); }
        public static void ReleaseKey(KeyCode key) { if (held.Remove(key)) up.Add(key); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void SetTouches(params Touch[] current) { touchList.Clear(); touchList.AddRange(current); }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            inputString = "";
            axes.Remove("Mouse ScrollWheel");
        }

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear(); touchList.Clear();
        }

        public static KeyCode KeyFromName(string name)
        {
            name = name.ToLowerInvariant();
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (name[0] - 'a');
            switch (name)
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "right alt": return KeyCode.RightAlt;
                case "page up": return KeyCode.PageUp;
                case "page down": return KeyCode.PageDown;
            }
            KeyCode key;
            if (Enum.TryParse(name.Replace(" ", ""), true, out key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, Quote = 39, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Colon = 58, Semicolon = 59, Equals = 61, LeftBracket = 91, Backslash = 92, RightBracket = 93, BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows, RightWindows,
        AltGr = 313, Help = 315, Print, SysReq, Break, Menu,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    [Serializable]
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static bool fullScreen;
        public static bool showCursor = true;
        public static float dpi = 96f;
        public static int sleepTimeout;
        /// <summary>
        /// The refresh rate here is always 60, whereas Unity reports the display's actual mode.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        // The modes the stand-in's display offers.
        public static Resolution[] resolutions = new[] { 1024, 1280, 1366, 1600, 1920 }
            .SelectMany(w => new[] { new Resolution { width = w, height = w * 9 / 16, refreshRate = 60 }, new Resolution { width = w, height = w * 3 / 4, refreshRate = 60 } })
            .ToArray();

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
        /// <summary>
        /// preferredRefreshRate is ignored in this stub, unlike Unity, which asks the display for
        /// that rate; the call only stores the size and the fullscreen flag, and it changes no real
        /// window.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        static string persistent, data;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool runInBackground;
        public static int targetFrameRate = -1;
        public static string unityVersion { get { return "4.6.0f3"; } }
        public static bool isQuitting { get; internal set; }
        public static string openedURL { get; private set; }

        /// The scenes of the build in order; the host may set them.
        public static List<string> scenesInBuild = new List<string>();
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static int levelCount { get { return scenesInBuild.Count; } }
        public static bool isLoadingLevel { get { return Player.pendingLevelLoad != null; } }

        public static string persistentDataPath
        {
            // When the host sets no path, this stub uses a folder under the system temp directory
            // named after the user, unlike Unity, which uses a per-company and per-product data
            // folder.
            get { return persistent ?? (persistent = Path.Combine(Path.GetTempPath(), "Program-" + Environment.UserName)); }
            set { persistent = value; }
        }
        public static string dataPath
        {
            get { return data ?? AppContext.BaseDirectory.TrimEnd('/', '\\'); }
            set { data = value; }
        }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

        public static void LoadLevel(int index) { LoadLevel(index, NameOf(index)); }
        public static void LoadLevel(string name) { LoadLevel(scenesInBuild.IndexOf(name), name); }
        static void LoadLevel(int index, string name)
        {
            if (InBuild(index, name)) Player.pendingLevelLoad = () => Load(index, name);
        }
        public static AsyncOperation LoadLevelAsync(int index) { return LoadAsync(index, NameOf(index)); }
        public static AsyncOperation LoadLevelAsync(string name) { return LoadAsync(scenesInBuild.IndexOf(name), name); }

        // A scene not in the build loads nothing: an error is logged, and LoadLevelAsync returns null.
        static AsyncOperation LoadAsync(int index, string name)
        {
            if (!InBuild(index, name)) return null;
            var operation = new AsyncOperation();
            operation.finish = () => Load(index, name);
            AsyncOperation.running.Add(operation);
            return operation;
        }

        static bool InBuild(int index, string name)
        {
            if (index >= 0 && index < scenesInBuild.Count) return true;
            Debug.LogError("Level '" + name + "' (" + index + ") couldn't be loaded: it is not in the build's scene list");
            return false;
        }

        static string NameOf(int index) { return index >= 0 && index < scenesInBuild.Count ? scenesInBuild[index] : "Scene" + index; }

        static void Load(int index, string name)
        {
            Player.UnloadScene();
            loadedLevel = index;
            loadedLevelName = name;
            Time.levelLoadTime = Time.time;
            LevelLoaded?.Invoke(name);
            Player.SendLevelWasLoaded(index);
        }

        /// The host's hook: called with the scene's name once its objects are gone, so that the host
        /// can make the objects the scene would hold.
        public static event Action<string> LevelLoaded;

        public static bool CanStreamedLevelBeLoaded(string levelName) { return scenesInBuild.Contains(levelName); }
        public static bool CanStreamedLevelBeLoaded(int levelIndex) { return levelIndex >= 0 && levelIndex < scenesInBuild.Count; }

        /// <summary>
        /// Unity closes the player here; this stub only sets isQuitting, and the host decides what
        /// follows.
        /// </summary>
        public static void Quit() { isQuitting = true; }
        /// <summary>
        /// Unity opens the URL in the system's browser or handler; this stub only records it in
        /// openedURL.
        /// </summary>
        public static void OpenURL(string url) { openedURL = url; }

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;
        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal static readonly List<AsyncOperation> running = new List<AsyncOperation>();
        internal Action finish;
        public float progress { get; private set; }
        public bool isDone { get; private set; }
        public bool allowSceneActivation = true;
        public int priority;

        // A level loads over a few frames: the progress climbs by a quarter a frame.
        internal static void StepAll()
        {
            foreach (var operation in running.ToList())
            {
                if (operation.progress < 0.9f) { operation.progress = Mathf.Min(0.9f, operation.progress + 0.25f); continue; }
                if (!operation.allowSceneActivation) continue;
                running.Remove(operation);
                operation.finish();
                operation.progress = 1f;
                operation.isDone = true;
            }
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// Whether the player is a development build; a shipped (release) player reports false. The host may set it.
        public static bool isDebugBuild { get; set; }

        static void Write(LogType type, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);
            // The stack trace given to the callback is always an empty string here, unlike Unity,
            // which passes the trace of the log call.
            Application.logCallback?.Invoke(text, "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        /// <summary>
        /// The context object is ignored by each overload that takes one; Unity links the message
        /// to that object.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void Break() { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the process's lifetime, and Save does nothing,
        /// unlike Unity, which writes them to disk so they persist between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public static class QualitySettings
    {
        public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
        static int level = 3;
        public static int vSyncCount = 1;
        public static int antiAliasing;
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        /// <summary>
        /// applyExpensiveChanges is ignored here; Unity uses it to decide whether costly changes
        /// such as anti-aliasing are applied.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }
}
