// Stand-in for the engine's runtime services (Unity): Time, Application, Screen, Input, Debug, PlayerPrefs (kept in
// a file under Application.persistentDataPath, which the host sets), the inspector attributes, scene loading.
// Written from the game's calls; not the engine's source.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Path.GetTempPath(), "cardgame-data");

        public static int targetFrameRate { get; set; }

        /// <summary>Where PlayerPrefs keeps its file; the host sets it (a stand-in addition).</summary>
        public static string persistentDataPath
        {
            get { return dataPath; }
            // Unity's persistentDataPath is read-only. This setter is extra, and it drops the
            // cached PlayerPrefs so the next read loads the file in the new folder.
            set
            {
                dataPath = value;
                PlayerPrefs.values = null;
            }
        }

        /// <summary>Set by Quit; the host ends its loop when it sees it.</summary>
        public static bool QuitRequested { get; set; }
        public static void Quit() { QuitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity's Screen.width and height are read-only and report the real display. Here they are
        /// settable and start at 1920 by 1080.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
    }

    public static class Debug
    {
        /// <summary>Where log lines go; standard error by default, so the host's screen stays clean.</summary>
        public static TextWriter Output = Console.Error;

        public static void Log(object message) { Output.WriteLine(message); }
        public static void LogError(object message) { Output.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Output.WriteLine("Exception: " + exception); }
        public static void Assert(bool condition)
        {
            if (!condition)
            {
                LogError("Assertion failed");
            }
        }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue)
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        /// <summary>
        /// Unity also writes PlayerPrefs when the application quits. In this stub, changes reach
        /// the JSON file only through Save.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped here, whereas Unity's HeaderAttribute keeps it in its header field,
        /// just as Unity's TooltipAttribute keeps its tooltip.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal sealed class Load
        {
            public string name;
            public AsyncOperation operation;
        }

        internal static readonly List<Load> pending = new List<Load>();

        /// <summary>The host builds the scene (Engine.Scenes) at the end of the frame; then isDone is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var load = new Load { name = sceneName, operation = new AsyncOperation() };
            pending.Add(load);
            return load.operation;
        }

        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
