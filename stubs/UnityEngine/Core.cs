// Stand-in for the Unity engine (written for this project): time, input, screen, application, logging,
// PlayerPrefs, Resources and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only these three keys exist, where Unity's KeyCode covers the whole keyboard.
    /// </summary>
    public enum KeyCode { K, L, P }

    public static class Input
    {
        internal static HashSet<string> held = new HashSet<string>();
        static HashSet<string> now = new HashSet<string>(), before = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static List<Vector2> touchPositions = new List<Vector2>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void BeginFrame() { now = new HashSet<string>(held); }
        internal static void EndFrame()
        {
            before = now;
        }

        /// <summary>
        /// A button name that was never set up just reads false in this stub, unlike Unity, which
        /// throws an ArgumentException for it.
        /// </summary>
        public static bool GetButton(string name) { return now.Contains(name); }
        public static bool GetButtonDown(string name) { return now.Contains(name) && !before.Contains(name); }
        public static bool GetButtonUp(string name) { return !now.Contains(name) && before.Contains(name); }
        public static bool GetKeyDown(KeyCode key) { return GetButtonDown(key.ToString()); }
        public static bool GetMouseButton(int button) { return GetButton("mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return GetButtonUp("mouse" + button); }
        /// <summary>
        /// The host's value comes back as fed, clamped to -1..1 with no smoothing, and an unknown
        /// axis gives 0; Unity smooths GetAxis and throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? Mathf.Clamp(v, -1, 1) : 0; }

        public static int touchCount { get { return touchPositions.Count; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that scripts may assign; in Unity these are read-only and report the real
        /// screen size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Logged(message + "", false); }
        public static void LogError(object message) { Engine.Logged(message + "", true); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum SystemLanguage { Chinese, English, French, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static bool isMobilePlatform { get { return Engine.mobile; } }
        // The stand-in has no editor: scripts always run in play mode.
        public static bool isPlaying { get { return true; } }
        public static RuntimePlatform platform { get { return Engine.mobile ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                switch (c.TwoLetterISOLanguageName)
                {
                    case "fr": return SystemLanguage.French;
                    case "en": return SystemLanguage.English;
                    case "es": return SystemLanguage.Spanish;
                    case "zh": return c.Name.Contains("Hant") || c.Name.EndsWith("TW") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                    case "iv": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }
        /// <summary>
        /// Nothing exits here: Quit only calls the host's onQuit hook, if one is set, unlike Unity,
        /// which closes the player.
        /// </summary>
        public static void Quit() { Engine.onQuit?.Invoke(); }
        public static void OpenURL(string url) { Engine.onOpenURL?.Invoke(url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (Engine.prefsFile != null && File.Exists(Engine.prefsFile))
                {
                    foreach (var line in File.ReadAllLines(Engine.prefsFile))
                    {
                        var p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string text = Uri.UnescapeDataString(p[2]);
                        values[Uri.UnescapeDataString(p[0])] = p[1] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
                            : p[1] == "f" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
                    }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // Every change is written to the prefs file at once, where Unity keeps changes in
            // memory until Save or quit.
            Save();
        }
        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            if (Engine.prefsFile == null) return;
            File.WriteAllLines(Engine.prefsFile, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t"
                + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        internal static void Reset() { values = null; }
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGBA(Color c)
        {
            Func<float, string> hex = v => Mathf.RoundToInt(Mathf.Clamp01(v) * 255).ToString("X2");
            return hex(c.r) + hex(c.g) + hex(c.b) + hex(c.a);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(Engine.resourcesPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
            if (file == null) return null;
            Object result;
            if (file.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                // Only the width and height are taken from the file; its pixel data is never read,
                // unlike Unity, which loads the image.
                byte[] png = File.ReadAllBytes(file);
                int w = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
                int h = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
                var texture = new Texture2D(w, h) { name = Path.GetFileNameWithoutExtension(file) };
                result = systemTypeInstance == typeof(Texture2D) ? (Object)texture
                    : Sprite.Create(texture, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f));
            }
            else result = new TextAsset(File.ReadAllText(file));
            result.name = Path.GetFileNameWithoutExtension(file);
            return systemTypeInstance.IsInstanceOfType(result) ? result : null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.ToTypedArray(Engine.FindObjects(type, true), type); }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
        internal string scene;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;
        static string pending;
        static AsyncOperation loading;

        public static Scene GetActiveScene() { return active; }
        static bool Known(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }

        public static void LoadScene(string sceneName) { if (Known(sceneName)) pending = sceneName; }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Known(sceneName)) return null;
            loading = new AsyncOperation { scene = sceneName };
            return loading;
        }

        internal static void FrameEnd()
        {
            if (loading != null)
            {
                // Progress grows by a fixed 0.1 at each frame end whatever the scene, and stops at
                // 0.9 while allowSceneActivation is false.
                loading.progress = Mathf.Min(0.9f, loading.progress + 0.1f);
                if (loading.progress >= 0.9f && loading.allowSceneActivation)
                {
                    var op = loading;
                    loading = null;
                    Engine.SwitchScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                }
            }
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Engine.SwitchScene(name);
            }
        }

        internal static void Reset()
        {
            pending = null;
            loading = null;
            active = default(Scene);
        }
    }
}
