// Stand-in for the Unity engine (not the engine): preferences, scenes, resources, screen, time,
// logging and input, as the scripts call them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    // Kept for the life of the process; a missing key gives the default.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Application
    {
        public static int loadedLevel { get { return EngineHost.sceneIndex; } }
    }

    // An asset the project ships under src/Resources: a JSON object naming its script class
    // ("m_Script") and giving its fields.
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(folder) ? Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(folder, f), null).Replace('\\', '/') == path) : null;
            if (file == null) return null;
            JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            Type type = Assembly.Load("Assembly-CSharp").GetType(json.GetProperty("m_Script").GetString());
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(file);
            foreach (JsonProperty p in json.EnumerateObject().Where(p => p.Name != "m_Script"))
            {
                FieldInfo f = type.GetField(p.Name);
                f.SetValue(asset, p.Value.Deserialize(f.FieldType, new JsonSerializerOptions { IncludeFields = true }));
            }
            return asset;
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }
        /// <summary>
        /// The new size and mode apply at once, and width and height stay zero until this is
        /// called, unlike Unity, which switches when the frame ends and reports the real display
        /// size.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
    }

    public static class SystemInfo
    {
        // This machine's memory, in megabytes.
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.Log.Add(message + ""); }
        /// <summary>
        /// Errors go into the same list as ordinary messages, with no mark of their level, unlike
        /// Unity, which logs them as errors.
        /// </summary>
        public static void LogError(object message) { EngineHost.Log.Add(message + ""); }
    }

    public enum KeyCode { None = 0, Return = 13, UpArrow = 273, DownArrow = 274 }

    public static class Input
    {
        public static bool GetKey(KeyCode key) { return EngineHost.keys.Contains(key); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = EngineHost.sceneName }; }
        // As in the engine, the scene changes at the end of the frame.
        public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
    }
}
