// Stand-in for the Unity engine (UnityEngine): time, randomness, input, logging, player prefs, resources and the small engine components and assets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        /// <summary>min inclusive, max exclusive (min when max &lt;= min).</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// The result never reaches max here, since NextDouble stays below 1; Unity's float Range
        /// can also return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        /// <summary>
        /// Never 1 here, while Unity's value can be 1.
        /// </summary>
        public static float value { get { return (float)rng.NextDouble(); } }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                    if (v.sqrMagnitude <= 1f) return v;
                }
            }
        }
    }

    public static class Input
    {
        internal static HashSet<string> pending = new HashSet<string>(), released = new HashSet<string>();

        internal static void BeginFrame() { released = pending; pending = new HashSet<string>(); }
        internal static void EndFrame() { released.Clear(); }

        /// <summary>
        /// A name that is no set-up button just gives false in this stub, unlike Unity, which
        /// throws an ArgumentException.
        /// </summary>
        public static bool GetButtonUp(string buttonName) { return buttonName != null && released.Contains(buttonName); }
    }

    public enum LogType { Error, Warning, Log }

    public sealed class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug line.</summary>
        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
        }
    }

    /// <summary>Writes to the console: plain for Log, "Warning: " and "Error: " prefixes.</summary>
    public static class Debug
    {
        /// <summary>
        /// Fixed to true here; in Unity it is false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static void Log(object message) { Write(LogType.Log, "", message, ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, "Warning: ", message, ""); }
        public static void LogError(object message) { Write(LogType.Error, "Error: ", message, ""); }
        /// <summary>
        /// The context object is ignored here; Unity uses it to link the message to that object in
        /// the editor.
        /// </summary>
        public static void LogError(object message, Object context) { LogError(message); }

        /// <summary>How the engine reports an exception thrown by a script.</summary>
        internal static void Exception(Exception e)
        {
            var lines = (e.StackTrace ?? "").Split('\n').Where(l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_"));
            Write(LogType.Error, "Error: ", e.GetType().Name + ": " + e.Message, string.Join("\n", lines).TrimEnd());
        }

        static void Write(LogType type, string prefix, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
            Application.Raise(text, stackTrace, type);
        }
    }

    /// <summary>Typed key/value prefs, in memory and in the host's file (one "type key value" line each, tab separated).</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        internal static string file;

        internal static void Open(string path)
        {
            file = path;
            prefs.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = parts[1], value = parts[2];
                if (parts[0] == "i") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[0] == "f") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
                else prefs[key] = value;
            }
        }

        public static void Save()
        {
            if (file == null) return;
            File.WriteAllLines(file, prefs.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void DeleteKey(string key) { prefs.Remove(key); }
    }

    public static class Resources
    {
        /// <summary>Every live object of the type, active or not; the array's runtime type is type[].</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            Object[] found = Engine.objects.Where(o => type.IsInstanceOfType(o)).ToArray();
            Array result = Array.CreateInstance(type, found.Length);
            Array.Copy(found, result, found.Length);
            return (Object[])result;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled, active camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return Engine.objects.OfType<Camera>().FirstOrDefault(c => c.go != null && c.enabled && c.go.activeInHierarchy && c.go.tag == "MainCamera"); }
        }

        /// <summary>No projection here: the point comes back unchanged.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
