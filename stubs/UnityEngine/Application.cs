// Stand-in for the Unity engine's application services: Application, Debug (to standard output),
// Input (states set by the host and tests), PlayerPrefs (in memory), Resources (what the host
// registered), Screen, SystemInfo, Cursor and the attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        WindowsPlayer,
        OSXPlayer
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        public static int targetFrameRate { get; set; }

        /// <summary>
        /// This is a fixed string, unlike Unity, which returns the running engine's version.
        /// </summary>
        public static string unityVersion
        {
            get { return "stand-in"; }
        }

        /// <summary>
        /// This is always LinuxPlayer, whatever the operating system, unlike Unity, which reports
        /// the actual platform.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// This is always true, unlike Unity, where it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>
        /// Set by Quit; the host reads it and stops.
        /// </summary>
        public static bool quitRequested { get; private set; }

        /// <summary>
        /// The pages asked for through OpenURL, in order.
        /// </summary>
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// This only sets quitRequested, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>
        /// This only records the address, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
        }

        internal static void Reset()
        {
            quitRequested = false;
            openedURLs.Clear();
            targetFrameRate = 0;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback threaded = logMessageReceivedThreaded;
            if (threaded != null)
                threaded(condition, stackTrace, type);
            LogCallback mainThread = logMessageReceived;
            if (mainThread != null)
                mainThread(condition, stackTrace, type);
        }
    }

    public static class Debug
    {
        static readonly object _lock = new object();

        public static void Log(object message)
        {
            Write(LogType.Log, message, string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, string.Empty);
        }

        /// <summary>
        /// context is ignored here, unlike Unity, which uses it to select the object from the
        /// editor console; the same holds for LogException with a context.
        /// </summary>
        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, message, string.Empty);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void LogException(Exception exception, Object context)
        {
            LogException(exception);
        }

        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            lock (_lock)
                System.Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.RaiseLog(text, stackTrace, type);
        }
    }

    public enum KeyCode
    {
        None,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    /// <summary>
    /// Key, button and axis states that the host and tests set; down and up are true for the frame
    /// after the state changed.
    /// </summary>
    public static class Input
    {
        static readonly Dictionary<string, bool> _held = new Dictionary<string, bool>();
        static readonly Dictionary<string, bool> _pending = new Dictionary<string, bool>();
        static readonly HashSet<string> _down = new HashSet<string>();
        static readonly HashSet<string> _up = new HashSet<string>();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            SetButton(key.ToString(), pressed);
        }

        public static void SetButton(string buttonName, bool pressed)
        {
            _pending[buttonName] = pressed;
        }

        public static void SetAxis(string axisName, float value)
        {
            _axes[axisName] = value;
        }

        public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return GetButtonUp(key.ToString()); }

        /// <summary>
        /// A button name that was never set reads false here, while Unity throws ArgumentException
        /// for a button not defined in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            bool held;
            return _held.TryGetValue(buttonName, out held) && held;
        }

        public static bool GetButtonDown(string buttonName) { return _down.Contains(buttonName); }
        public static bool GetButtonUp(string buttonName) { return _up.Contains(buttonName); }

        /// <summary>
        /// An axis that was never set reads 0 here, while Unity throws ArgumentException for an
        /// axis not defined in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return _axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        internal static void NextFrame()
        {
            _down.Clear();
            _up.Clear();
            foreach (var pair in _pending)
            {
                if (pair.Value && !GetButton(pair.Key))
                    _down.Add(pair.Key);
                if (!pair.Value && GetButton(pair.Key))
                    _up.Add(pair.Key);
                _held[pair.Key] = pair.Value;
            }
            _pending.Clear();
        }

        internal static void Reset()
        {
            _held.Clear();
            _pending.Clear();
            _down.Clear();
            _up.Clear();
            _axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return _values.ContainsKey(key); }
        public static void DeleteKey(string key) { _values.Remove(key); }
        public static void DeleteAll() { _values.Clear(); }
        /// <summary>
        /// This does nothing: values live only in memory and are lost when the process ends, unlike
        /// Unity, which writes them to persistent storage.
        /// </summary>
        public static void Save() { }
        public static void SetInt(string key, int value) { _values[key] = value; }
        public static void SetFloat(string key, float value) { _values[key] = value; }
        public static void SetString(string key, string value) { _values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static string GetString(string key) { return GetString(key, string.Empty); }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return _values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>
    /// Answers what the host or a test registered under a path, else null.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            _assets[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            return _assets.TryGetValue(path, out asset) ? asset : null;
        }

        internal static void Clear()
        {
            _assets.Clear();
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        static Screen()
        {
            SetResolution(1280, 720, false);
        }

        /// <summary>
        /// This is a fixed list, unlike Unity, which lists the display's supported modes.
        /// </summary>
        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 1024, height = 768 },
                    new Resolution { width = 1280, height = 720 },
                    new Resolution { width = 1920, height = 1080 }
                };
            }
        }

        /// <summary>
        /// This is applied at once, unlike Unity, which switches resolution only when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize
        {
            get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); }
        }

        /// <summary>
        /// This gives the core count, unlike Unity, which gives the processor's name.
        /// </summary>
        public static string processorType
        {
            get { return Environment.ProcessorCount + " cores"; }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion.ToString(); }
        }

        public static int graphicsShaderLevel { get { return 0; } }
        public static string graphicsDeviceName { get { return "none"; } }
        /// <summary>
        /// This is a string here, whereas Unity returns a GraphicsDeviceType enum value.
        /// </summary>
        public static string graphicsDeviceType { get { return "Null"; } }
        public static int graphicsDeviceID { get { return 0; } }
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
