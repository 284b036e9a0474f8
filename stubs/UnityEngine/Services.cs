// Stand-in for the Unity engine's static services and attributes: Time, Input, Debug, Screen,
// Application, Resources, JsonUtility and the inspector attributes. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime => time;
        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            time += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0;
            time = 0;
            frameCount = 0;
        }
    }

    /// <summary>The host sets the buttons, axes and mouse; a press is "down" for one frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        internal static readonly HashSet<string> down = new HashSet<string>();
        internal static readonly HashSet<string> releaseAfterFrame = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// A button or axis name the host never set reads as false or 0 in this stub, whereas Unity
        /// throws an ArgumentException for a name missing from the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>
        /// Returns exactly what GetAxis returns, whereas in Unity GetAxis is smoothed and
        /// GetAxisRaw is not.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetMouseButtonDown(int button) => down.Contains("mouse " + button);

        internal static void Press(string name)
        {
            down.Add(name);
            if (held.Add(name)) releaseAfterFrame.Add(name);
        }

        internal static void EndFrame()
        {
            down.Clear();
            held.ExceptWith(releaseAfterFrame);
            releaseAfterFrame.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            releaseAfterFrame.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        internal static readonly List<string> logs = new List<string>();
        internal static bool toConsole = true;

        /// <summary>
        /// A null message is logged as an empty string in this stub, whereas Unity logs the text
        /// Null.
        /// </summary>
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);

        static void Write(string level, object message)
        {
            logs.Add(level + message);
            if (toConsole) Console.WriteLine("[Unity] " + level + message);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
    }

    /// <summary>Holds the assets that the host places under a Resources folder.</summary>
    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        /// <summary>
        /// A plain prefix match on the path, so "Enemy" also matches assets under "Enemies/"; Unity
        /// loads only the named folder or file.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            assets.Where(a => a.path.StartsWith(path)).Select(a => a.asset).OfType<T>().ToArray();
    }

    /// <summary>Writes the serialized fields (public or [SerializeField]) as Unity's JsonUtility does.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            var text = new StringBuilder();
            WriteObject(text, obj, prettyPrint, 0);
            return text.ToString();
        }

        static void WriteObject(StringBuilder text, object obj, bool pretty, int depth)
        {
            var fields = Engine.SerializedFields(obj.GetType()).ToList();
            text.Append('{');
            for (int i = 0; i < fields.Count; i++)
            {
                if (i > 0) text.Append(',');
                NewLine(text, pretty, depth + 1);
                text.Append(JsonSerializer.Serialize(fields[i].Name)).Append(pretty ? ": " : ":");
                WriteValue(text, fields[i].GetValue(obj), pretty, depth + 1);
            }
            if (fields.Count > 0) NewLine(text, pretty, depth);
            text.Append('}');
        }

        static void WriteValue(StringBuilder text, object value, bool pretty, int depth)
        {
            switch (value)
            {
                case null:
                    text.Append("null");
                    break;
                case string s:
                    text.Append(JsonSerializer.Serialize(s));
                    break;
                case bool b:
                    text.Append(b ? "true" : "false");
                    break;
                case Enum e:
                    text.Append(Convert.ToInt64(e));
                    break;
                case Object o:
                    text.Append("{\"instanceID\":").Append(o.GetHashCode()).Append('}');
                    break;
                case IList list:
                    text.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) text.Append(',');
                        NewLine(text, pretty, depth + 1);
                        WriteValue(text, list[i], pretty, depth + 1);
                    }
                    if (list.Count > 0) NewLine(text, pretty, depth);
                    text.Append(']');
                    break;
                default:
                    if (value.GetType().IsPrimitive) text.Append(JsonSerializer.Serialize(value, value.GetType()));
                    else WriteObject(text, value, pretty, depth);
                    break;
            }
        }

        static void NewLine(StringBuilder text, bool pretty, int depth)
        {
            if (pretty) text.Append('\n').Append(' ', depth * 4);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type;

        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }
}
