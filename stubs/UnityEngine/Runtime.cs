// Stand-in for the engine's runtime services: Application, Time, Debug, PlayerPrefs (a file in the
// STANDIN_DATA folder), Screen, SystemInfo, Input (what the host sets in StandIn.InputState), Cursor,
// QualitySettings, Random and the scripting attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using StandIn;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Always WindowsPlayer, whatever machine runs the host; the engine reports the platform it
        /// actually runs on, so platform checks in program code always take the Windows player
        /// branch here.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

        /// <summary>STANDIN_APP_VERSION, default "1.0.0".</summary>
        public static string version
        {
            get
            {
                var v = Environment.GetEnvironmentVariable("STANDIN_APP_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        /// <summary>
        /// The default of -1 is the same as the engine's, but the getter is internal here, while
        /// the engine's getter is public.
        /// </summary>
        public static int targetFrameRate { internal get; set; } = -1;

        /// <summary>The network as the engine reports it: StandIn.NetworkState (reachable by LAN unless the host or a test says otherwise).</summary>
        public static NetworkReachability internetReachability { get { return StandIn.NetworkState.Reachability; } }

        /// <summary>The player's data folder: &lt;STANDIN_DATA&gt;/Program_Data (created on first use).</summary>
        public static string dataPath { get { return Folder("Program_Data"); } }

        public static string persistentDataPath { get { return Folder("persistent"); } }

        public static string streamingAssetsPath { get { return Folder(Path.Combine("Program_Data", "StreamingAssets")); } }

        static string Folder(string sub)
        {
            string p = Path.Combine(DataFolder.Root, sub);
            Directory.CreateDirectory(p);
            return p.Replace('\\', '/');
        }

        /// <summary>No browser here: the URL is logged.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application.OpenURL] " + url);
        }

        /// <summary>Quits at the end of the frame: OnApplicationQuit runs first and may cancel (CancelQuit).</summary>
        public static void Quit() { EngineLoop.s_QuitRequested = true; }

        public static void CancelQuit() { EngineLoop.s_QuitCancelled = true; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        internal static void ResetState()
        {
            logMessageReceived = null;
            StandIn.NetworkState.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
        }
    }

    public static class Time
    {
        static float s_Time, s_Unscaled, s_Delta, s_UnscaledDelta;
        static int s_Frame;

        public static float time { get { return s_Time; } }
        public static float deltaTime { get { return s_Delta; } }
        public static float unscaledTime { get { return s_Unscaled; } }
        /// <summary>
        /// Unlike the engine, where this reads a real clock that also moves within a frame, this
        /// returns the unscaled time summed by Advance, which changes only between frames.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Unscaled; } }
        public static int frameCount { get { return s_Frame; } }
        /// <summary>
        /// The engine makes timeScale public; here it is internal. Advance multiplies each step by
        /// it, so a step of 0.02 at a scale of 0.5 adds 0.01 to time and 0.02 to unscaledTime.
        /// </summary>
        internal static float timeScale { get; set; } = 1f;

        internal static void Advance(float step)
        {
            s_Frame++;
            s_UnscaledDelta = step;
            s_Unscaled += step;
            s_Delta = step * timeScale;
            s_Time += s_Delta;
        }

        internal static void Reset()
        {
            s_Time = s_Unscaled = s_Delta = s_UnscaledDelta = 0f;
            s_Frame = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }

        public static void LogException(Exception exception)
        {
            string text = exception == null ? "null" : exception.GetType().FullName + ": " + exception.Message;
            Emit(LogType.Exception, text, exception == null ? "" : exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message is string s ? s : Format(message);
            Emit(type, text, type == LogType.Log ? "" : Environment.StackTrace);
        }

        static string Format(object message)
        {
            if (message is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return message.ToString();
        }

        [ThreadStatic] static int t_Depth;

        /// <summary>
        /// Writes to the console; logMessageReceived is raised for messages of the main loop's thread only, as in the
        /// engine, and not again for a line that a handler itself logs.
        /// </summary>
        static void Emit(LogType type, string text, string stack)
        {
            var w = type == LogType.Log ? Console.Out : Console.Error;
            lock (typeof(Debug))
                w.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
            if (!EngineLoop.OnMainThread || t_Depth > 0) return;
            t_Depth++;
            try { Application.RaiseLog(text, stack, type); }
            catch (Exception e) { Console.Error.WriteLine("[logMessageReceived handler] " + e); }
            finally { t_Depth--; }
        }
    }

    /// <summary>Where the stand-in keeps its data: STANDIN_DATA, default ~/.standin-data.</summary>
    internal static class DataFolder
    {
        internal static string Root
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("STANDIN_DATA");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".standin-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    /// <summary>Saved as "PlayerPrefs.txt" in the data folder: one "type&lt;TAB&gt;key&lt;TAB&gt;value" line each (escaped).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(DataFolder.Root, "PlayerPrefs.txt");
                if (s_Values == null || s_File != file)
                {
                    s_File = file;
                    s_Values = new Dictionary<string, object>();
                    if (File.Exists(file))
                        foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
                        {
                            var parts = line.Split('\t');
                            if (parts.Length != 3) continue;
                            string key = Unescape(parts[1]), val = Unescape(parts[2]);
                            switch (parts[0])
                            {
                                case "i": s_Values[key] = int.Parse(val, CultureInfo.InvariantCulture); break;
                                case "f": s_Values[key] = float.Parse(val, CultureInfo.InvariantCulture); break;
                                default: s_Values[key] = val; break;
                            }
                        }
                }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        internal static void Save()
        {
            var sb = new StringBuilder();
            lock (typeof(PlayerPrefs))
                foreach (var kv in Values)
                {
                    string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                    sb.Append(t).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
                }
            File.WriteAllText(s_File, sb.ToString(), new UTF8Encoding(false));
        }

        static void Set(string key, object value)
        {
            lock (typeof(PlayerPrefs)) Values[key] = value;
            // Each change is written to the file at once. The engine keeps changes in memory until
            // PlayerPrefs.Save is called or the player quits; its Save is public, and here Save is
            // internal.
            Save();
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        internal static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        internal static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            bool removed;
            lock (typeof(PlayerPrefs)) removed = Values.Remove(key);
            if (removed) Save();
        }

        internal static void ResetCache() { s_Values = null; s_File = null; }
    }

    public struct Resolution
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
        public override string ToString() { return width + " x " + height; }
    }

    /// <summary>A 1920x1080 display with a window of the size last set (default 1600x900).</summary>
    public static class Screen
    {
        static int s_Width = 1600, s_Height = 900;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        /// <summary>
        /// These are fixed values; the engine reports the dpi and resolution of the real display.
        /// </summary>
        public static float dpi { get { return 96f; } }
        public static Resolution currentResolution { get { return new Resolution { width = 1920, height = 1080 }; } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The fullscreen argument is ignored. Only the window size is stored, and then
            // Canvas.FitAll runs.
            s_Width = width;
            s_Height = height;
            Canvas.FitAll();
        }
    }

    public enum DeviceType { Desktop = 3 }

    public enum NPOTSupport { Full = 2 }

    /// <summary>The machine, as far as .NET can tell (no graphics device: fixed plain values).</summary>
    public static class SystemInfo
    {
        /// <summary>A random id made once per data folder and kept there (as the player keeps one per machine).</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(DataFolder.Root, "device-id.txt");
                lock (typeof(SystemInfo))
                {
                    if (File.Exists(file))
                    {
                        var id = File.ReadAllText(file).Trim();
                        if (id.Length > 0) return id;
                    }
                    var bytes = new byte[20];
                    using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
                    var sb = new StringBuilder();
                    foreach (var b in bytes) sb.Append(b.ToString("x2"));
                    File.WriteAllText(file, sb.ToString());
                    return sb.ToString();
                }
            }
        }

        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " 64bit" : ""); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static string processorType { get { return ReadCpuInfo("model name") ?? "Unknown processor"; } }

        public static int processorFrequency
        {
            get
            {
                var mhz = ReadCpuInfo("cpu MHz");
                double f;
                return mhz != null && double.TryParse(mhz, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? (int)f : 0;
            }
        }

        public static int systemMemorySize
        {
            get
            {
                try
                {
                    foreach (var line in File.ReadAllLines("/proc/meminfo"))
                        if (line.StartsWith("MemTotal:"))
                            return (int)(long.Parse(line.Substring(9).Trim().Split(' ')[0]) / 1024);
                }
                catch (Exception) { }
                // If /proc/meminfo cannot be read, as off Linux, or has no MemTotal line, this
                // returns 8192 MB; the engine reports the machine's real memory.
                return 8192;
            }
        }

        // no graphics device: what a plain software device reports
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static string graphicsDeviceVersion { get { return "NULL 1.0 [1.0]"; } }
        public static int graphicsMemorySize { get { return 1024; } }
        public static bool graphicsMultiThreaded { get { return false; } }
        public static int graphicsShaderLevel { get { return 50; } }
        public static int maxTextureSize { get { return 16384; } }
        public static NPOTSupport npotSupport { get { return NPOTSupport.Full; } }
        public static int supportedRenderTargetCount { get { return 8; } }

        static string ReadCpuInfo(string field)
        {
            try
            {
                foreach (var line in File.ReadAllLines("/proc/cpuinfo"))
                    if (line.StartsWith(field))
                    {
                        int i = line.IndexOf(':');
                        if (i > 0) return line.Substring(i + 1).Trim();
                    }
            }
            catch (Exception) { }
            return null;
        }
    }

    public enum KeyCode
    {
        Backspace = 8, Return = 13, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53,
        Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, A = 97, C = 99, D = 100, S = 115, W = 119, Y = 121,
        Z = 122, Delete = 127, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260,
        Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadEnter = 271, UpArrow = 273,
        DownArrow = 274, RightArrow = 275, LeftArrow = 276, RightControl = 305, LeftControl = 306
    }

    public static class Input
    {
        public static Vector3 mousePosition { get { return InputState.MousePosition; } }
        public static int touchCount { get { return InputState.Touches.Count; } }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= InputState.Touches.Count) throw new ArgumentException("Index out of bounds.");
            return InputState.Touches[index];
        }

        public static bool GetKey(KeyCode key) { return InputState.s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return InputState.s_Down.Contains(key); }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 7 && InputState.s_MouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 7 && InputState.s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 7 && InputState.s_MouseUp[button]; }

        public static float GetAxis(string axisName)
        {
            float v;
            // An axis the host has not set reads as 0. The engine instead throws an
            // ArgumentException for an axis name that is not set up in its input settings.
            return InputState.s_FrameAxes.TryGetValue(axisName, out v) ? v : 0f;
        }
    }

    public struct Touch
    {
        public int fingerId { get; }
    }

    public enum CursorMode { Auto = 0 }

    public static class Cursor
    {
        internal static Texture2D s_Texture;
        internal static Vector2 s_Hotspot;

        /// <summary>No pointer to draw: the cursor image is kept.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            // cursorMode is ignored, and the texture and hotspot are only stored.
            s_Texture = texture;
            s_Hotspot = hotspot;
        }
    }

    public enum ShadowQuality { Disable = 0, All = 2 }

    public static class QualitySettings
    {
        static readonly string[] s_Names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int s_Level = 5;

        public static string[] names { get { return (string[])s_Names.Clone(); } }
        public static int antiAliasing { internal get; set; }
        public static ShadowQuality shadows { internal get; set; } = ShadowQuality.All;
        public static int globalTextureMipmapLimit { internal get; set; }
        /// <summary>
        /// Only the clamped index is stored. The engine applies the chosen level's settings, but
        /// here antiAliasing, shadows and globalTextureMipmapLimit keep their values, and their
        /// getters are internal.
        /// </summary>
        public static void SetQualityLevel(int index) { s_Level = Mathf.Clamp(index, 0, s_Names.Length - 1); }
    }

    public static class Random
    {
        static System.Random s_Rng = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive) return minInclusive;
            lock (s_Rng) return s_Rng.Next(minInclusive, maxExclusive);
        }
    }

    // ---- scripting attributes ----

    public sealed class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; the engine's attribute keeps it in a public header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute() { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
