// Plain stand-in of the Unity engine's services (Time, Debug, Application, WWW, PlayerPrefs,
// Resources, Event): only the members that src/ and the other stubs call.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public const float step = 0.02f;

        public static float time { get; internal set; }
        public static float deltaTime { get { return step; } }
        public static float fixedDeltaTime { get { return step; } }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public static class Application
    {
        /// <summary>The StreamingAssets folder beside the running program.</summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }
    }

    /// <summary>Reads the file at a path or file:// address at once.</summary>
    public class WWW
    {
        public readonly string text = string.Empty;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            try
            {
                text = File.ReadAllText(path);
            }
            catch (IOException)
            {
            }
        }

        public bool isDone { get { return true; } }
    }

    /// <summary>
    /// Kept in the file PlayerPrefs.txt of the folder that the environment variable
    /// UNITY_PLAYERPREFS_DIR names (the current folder when it is unset), one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;

        private static string FilePath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_DIR");
                return Path.Combine(string.IsNullOrEmpty(folder) ? "." : folder, "PlayerPrefs.txt");
            }
        }

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int at = line.LastIndexOf('=');
                            values[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// The stand-in's own: makes an asset loadable under the path. A GameObject becomes a
        /// prefab, outside the scene.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab)
            {
                prefab.asset = true;
            }
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public enum EventType
    {
        MouseDown,
        MouseDrag
    }

    public class Event
    {
        public static Event current;
        public EventType type;
        public Vector2 mousePosition;
    }
}
