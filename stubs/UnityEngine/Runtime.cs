// Stand-in for the Unity engine's runtime services: scene loading requests, saved settings, time,
// screen, quality levels, the log and the resource store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Loads happen at the end of the frame, in the order asked.
        public static void LoadLevel(int index) { Host.RequestLoad(index, null, false, null); }
        public static void LoadLevel(string name) { Host.RequestLoad(-1, name, false, null); }
        public static void LoadLevelAdditive(int index) { Host.RequestLoad(index, null, true, null); }
        public static void LoadLevelAdditive(string name) { Host.RequestLoad(-1, name, true, null); }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            AsyncOperation operation = new AsyncOperation();
            Host.RequestLoad(index, null, false, operation);
            return operation;
        }

        /// <summary>
        /// Only sets a host flag here, unlike Unity, where Quit shuts the running player down.
        /// </summary>
        public static void Quit() { Host.QuitRequested = true; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    // Ints and floats, 0 when missing. Kept in a file once the host names one, else in memory.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static int GetInt(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
        }

        public static float GetFloat(string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value is float ? (float)value : 0f;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }

        static void Set(string key, object value)
        {
            values[key] = value;
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values)
            {
                string kind = pair.Value is int ? "int" : "float";
                lines.Add(pair.Key + "\t" + kind + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            File.WriteAllLines(file, lines);
        }

        // Host side: keep the settings in this file from now on, reading what it already holds.
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        internal static void Reset()
        {
            file = null;
            values.Clear();
        }
    }

    // Fifty frames a second.
    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 here, unlike Unity, where deltaTime is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        /// <summary>
        /// No setter here, unlike Unity, where fixedDeltaTime can be assigned.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here and starting at 1920 by 1080, unlike Unity, where Screen.width and
        /// Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    // Six levels, 0 to 5.
    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(5, index)); }
        /// <summary>
        /// Ignores applyExpensiveChanges in this stub.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    // Returns what the host registered under the path, or null.
    public static class Resources
    {
        public static Object Load(string path) { return Host.LoadAsset(path); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Host.LoadAsset(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
