// Stand-in for Unity's runtime services: Time, Input, PlayerPrefs (kept in a file), Application
// and SceneManager level loading, Debug, a plain Animator and AudioSource, the UI components,
// pointer events and NavMeshAgent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>Kept across level loads, as in Unity.</summary>
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { None, A, D, F, R, S, W, Space, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        /// <summary>True only in the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        internal static void NextFrame() { down = pending; pending = new HashSet<KeyCode>(); }
        internal static void Clear() { pending.Clear(); down.Clear(); touches = new Touch[0]; }
    }

    /// <summary>Kept in the file that the PLAYERPREFS_FILE environment variable names (by default
    /// one in the user's local application data), so totals survive between runs.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "ExtremeRacers", "playerprefs.txt");
                return p;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                var path = FilePath;
                if (values != null && loadedFrom == path) return values;
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                    foreach (var line in File.ReadAllLines(path))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                    }
                return values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(loadedFrom)));
            File.WriteAllLines(loadedFrom, values.Select(p => p.Key + "\t" + p.Value.Replace("\n", "\\n")));
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) =>
            Values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
    }

    public class AsyncOperation { public bool isDone = true; }

    public static class Application
    {
        internal static string activeScene = "";
        public static string loadedLevelName => activeScene;
        /// <summary>Destroys the scene and builds the named one; inside a frame it happens at its end.</summary>
        public static void LoadLevel(string name) => Engine.LoadLevel(name);
        public static AsyncOperation LoadLevelAsync(string name) { Engine.LoadLevel(name); return new AsyncOperation(); }
    }

    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger unityLogger { get; } = new Logger();
        /// <summary>Printed on standard error, so that a host's own output stays apart.</summary>
        public static void Log(object message) { if (unityLogger.logEnabled) Console.Error.WriteLine(message); }
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class Avatar : Object { }
    public class AudioClip : Object { }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>SetTrigger(name) makes name the current state. A state the host gave a clip length
    /// returns to the state before it once that time has passed. Instantiate shares the clip
    /// lengths with the clone, as Unity shares the controller.</summary>
    public class Animator : Behaviour
    {
        public Avatar avatar;
        string state = "", previous = "";
        float returnAt = float.MaxValue;
        public Dictionary<string, float> clipLengths = new Dictionary<string, float>();

        public void SetTrigger(string name)
        {
            Refresh();
            if (clipLengths.TryGetValue(name, out var length)) { previous = state; returnAt = Time.time + length; }
            else returnAt = float.MaxValue;
            state = name;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { Refresh(); return new AnimatorStateInfo { state = state }; }

        void Refresh()
        {
            if (Time.time < returnAt) return;
            state = previous;
            returnAt = float.MaxValue;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        /// <summary>How often it was played, for the host to read.</summary>
        public int playCount;
        public void Play() { playCount++; }
        public void PlayOneShot(AudioClip c) { playCount++; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Application.activeScene };
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour { public Color color = Color.white; }
    public class Button : Behaviour { }
    public class Dropdown : Behaviour { public int value; }
    public class InputField : Behaviour { public string text = ""; }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public class PointerEventData { }
}
