// Stand-in for the Unity engine's services: Time, Input, Debug, Application, Screen, Camera, PlayerPrefs
// (kept in a JSON file), Resources (level files from <dataPath>/Resources, blank placeholders for the
// missing art and sounds), the asset types, yield instructions, 2D colliders and SceneManager with the
// host's scene builders. Own code written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Gives simulated unscaled time, not the wall-clock seconds since launch that Unity gives.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        /// <summary>
        /// Read-only and tied to the simulated frame length in this stub; in Unity it is settable
        /// and 0.02 by default.
        /// </summary>
        public static float fixedDeltaTime { get { return Simulation.FrameTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            unscaledTime += dt;
            frameCount++;
        }
        internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = 0; frameCount = 0; timeScale = 1; }
    }

    /// <summary>
    /// Members take C#'s default numbering from 0, not Unity's values (Backspace is 8 and A is 97
    /// there), so cast or stored key codes differ.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete, UpArrow, DownArrow, RightArrow, LeftArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The host presses a key: GetKeyDown answers true during the next frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        internal static void EndFrame() { down.Clear(); }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer, WebGLPlayer }

    public static class Application
    {
        static string data;
        /// <summary>
        /// A settable field that defaults to LinuxPlayer; Unity's is read-only and reports the
        /// platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isPlaying { get { return true; } }
        public static event Action quitting;

        /// <summary>The game's src/ folder (where Resources lies), or the folder named by GAME_DATA_PATH.</summary>
        public static string dataPath
        {
            get
            {
                if (data != null) return data;
                var env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (!string.IsNullOrEmpty(env)) return data = env;
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return data = Path.Combine(d.FullName, "src");
                return data = Directory.GetCurrentDirectory();
            }
            set { data = value; }
        }
        /// <summary>
        /// Only prints the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
        /// <summary>
        /// Prints, saves prefs and raises quitting but leaves the process running, whereas Unity's
        /// player shuts down.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            PlayerPrefs.Save();
            quitting?.Invoke();
        }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, unlike Unity, which reports the real window or
        /// display size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;

        public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
        public static int allCamerasCount { get { return allCameras.Length; } }

        Vector2 View() { return new Vector2(orthographicSize * 2 * Screen.width / Screen.height, orthographicSize * 2); }
        /// <summary>
        /// Every camera is treated as an unrotated orthographic one, whatever orthographic and the
        /// rotation say, unlike Unity. With orthographicSize 5 the view is 17.78 by 10 units, so
        /// screen point (1920,1080,0) with the camera at the origin maps to (8.89,5,0).
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var v = View(); var c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * v.x, c.y + (p.y / Screen.height - 0.5f) * v.y, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = View(); var c = transform.position;
            return new Vector3(((p.x - c.x) / v.x + 0.5f) * Screen.width, ((p.y - c.y) / v.y + 0.5f) * Screen.height, p.z - c.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    /// <summary>Kept in prefs.json in the folder named by GAME_PREFS_DIR (default ~/.local/share/dig-game).</summary>
    public static class PlayerPrefs
    {
        class Data
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Data data;

        static string File
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "dig-game");
                return Path.Combine(dir, "prefs.json");
            }
        }
        static Data D
        {
            get
            {
                if (data == null)
                    data = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Data>(System.IO.File.ReadAllText(File)) : new Data();
                return data;
            }
        }
        internal static void Reload() { data = null; }

        static void Set<T>(Dictionary<string, T> dict, string key, T value)
        {
            D.ints.Remove(key); D.floats.Remove(key); D.strings.Remove(key);
            dict[key] = value;
            // Writes the file on every set, whereas Unity writes on Save or when the application
            // quits.
            Save();
        }
        public static int GetInt(string key, int defaultValue = 0) { return D.ints.TryGetValue(key, out var v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return D.floats.TryGetValue(key, out var v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return D.strings.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { Set(D.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(D.floats, key, value); }
        public static void SetString(string key, string value) { Set(D.strings, key, value); }
        public static bool HasKey(string key) { return D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key); }
        public static void DeleteAll() { data = new Data(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(D));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Reads the size from a PNG header.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only checks that bytes 1 to 3 read PNG and takes width and height from the header,
            // leaving pixels unread; Unity also decodes the pixels and accepts JPG.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

        /// <summary>A TextAsset from &lt;dataPath&gt;/Resources/&lt;path&gt;.json (null when missing); sprites and clips are
        /// blank placeholders named after the path, the art and sounds being missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
            {
                var file = Path.Combine(Application.dataPath, "Resources", path + ".json");
                return System.IO.File.Exists(file) ? (T)(Object)new TextAsset(System.IO.File.ReadAllText(file)) { name = name } : null;
            }
            // Types other than TextAsset, Object, Sprite and AudioClip give null in this stub,
            // unlike Unity, which loads any asset type; for text only a .json file is looked for.
            if (typeof(T) != typeof(Sprite) && typeof(T) != typeof(AudioClip)) return null;
            var key = typeof(T).Name + ":" + path;
            if (!placeholders.TryGetValue(key, out var asset) || !asset)
            {
                asset = typeof(T) == typeof(Sprite) ? new Sprite() : (Object)new AudioClip();
                asset.name = name;
                placeholders[key] = asset;
            }
            return (T)asset;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
        public event Action<AsyncOperation> completed;
        internal void Finish() { progress = 1; isDone = true; completed?.Invoke(this); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 Size { get { return Vector2.one; } }
        internal Rect WorldBox()
        {
            var s = transform.lossyScale;
            var p = transform.position;
            float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
            float hx = Math.Abs(Size.x * s.x) / 2, hy = Math.Abs(Size.y * s.y) / 2;
            return new Rect(cx - hx, cy - hy, 2 * hx, 2 * hy);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 Size { get { return size; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<KeyValuePair<AsyncOperation, Action>> loading = new List<KeyValuePair<AsyncOperation, Action>>();
        static Scene active;

        /// <summary>The host registers the code that builds a scene, as its scene file would.</summary>
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }
        public static bool HasScene(string name) { return builders.ContainsKey(name); }
        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Simulation.inFrame) { Load(sceneName, mode); return; }
            var op = new AsyncOperation { progress = 0.9f };
            loading.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(sceneName, mode)));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            loading.Add(new KeyValuePair<AsyncOperation, Action>(op, () => Load(sceneName, mode)));
            return op;
        }

        /// <summary>Async loads advance 0.3 a frame to 0.9, then the scene is built and the operation is done.</summary>
        internal static void EndFrame()
        {
            foreach (var pair in loading.ToList())
            {
                var op = pair.Key;
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                if (!op.allowSceneActivation) continue;
                loading.Remove(pair);
                pair.Value();
                op.Finish();
            }
        }

        internal static void ResetState() { loading.Clear(); active = default(Scene); }

        static void Load(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Simulation.objects.ToList())
                    if (go && go.transform.parent == null && !go.keptOnLoad) Simulation.DestroyNow(go);
                active = new Scene { name = name };
            }
            Simulation.Build(build);
        }
    }
}
