// Stand-in for UnityEngine's static services: Application, Time, Debug, PlayerPrefs, Resources,
// Screen, Input, SystemInfo, GUIUtility, JsonUtility and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum UserAuthorization { WebCam = 1, Microphone = 2 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Application
    {
        public static string persistentDataPath { get; set; }
        public static string dataPath { get; set; }
        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static string version { get; set; }
        public static string identifier { get; set; }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        /// <summary>URLs the scripts opened, newest last.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        internal static void Reset(string path)
        {
            persistentDataPath = path;
            Directory.CreateDirectory(path);
            dataPath = AppContext.BaseDirectory;
            platform = RuntimePlatform.LinuxPlayer;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            version = "1.0.0";
            identifier = "com.example.lessons";
            OpenedUrls.Clear();
        }

        /// <summary>
        /// Unity opens the URL in the system browser or app; this stub only records it in
        /// OpenedUrls and logs it.
        /// </summary>
        public static void OpenURL(string url) { OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
        public static void Quit() { Player.Quit(); }
        public static bool HasUserAuthorization(UserAuthorization mode) { return mode != UserAuthorization.Microphone || Player.HasMicrophone; }
        /// <summary>
        /// Unity may ask the user for the permission; this stub asks nothing and returns an
        /// operation that is already done.
        /// </summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) { return new AsyncOperation { isDone = true }; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Unity's console shows color tags as rich text; this stub strips them from every message
        /// before logging.
        /// </summary>
        public static void Log(object message) { Player.Log(Strip(message)); }
        public static void LogWarning(object message) { Player.Log(Strip(message)); }
        public static void LogError(object message) { Player.Log("Error: " + Strip(message)); }
        public static void LogException(Exception e) { Player.Report(e); }
        private static string Strip(object m) { return System.Text.RegularExpressions.Regex.Replace(m + "", "</?color[^>]*>", ""); }
    }

    /// <summary>Kept in memory and persisted as JSON in the data folder (prefs.json).</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        internal static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (var p in JsonConvert.DeserializeObject<Dictionary<string, Newtonsoft.Json.Linq.JToken>>(File.ReadAllText(FilePath)))
                values[p.Key] = p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Integer ? (object)p.Value.ToObject<int>()
                    : p.Value.Type == Newtonsoft.Json.Linq.JTokenType.Float ? (object)p.Value.ToObject<float>() : p.Value.ToObject<string>();
        }
        public static void Save()
        {
            if (Application.persistentDataPath == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
        }
        /// <summary>
        /// Each set writes prefs.json at once, while Unity keeps changes in memory until Save or a
        /// normal quit.
        /// </summary>
        private static void Set(string key, object v) { values[key] = v; Save(); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); Save(); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
    }

    public class TextAsset : Object
    {
        private readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    /// <summary>Reads Resources/ in the output folder: TextAsset from .json/.txt, Sprite from .png, AudioClip from .ogg.</summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static T Load<T>(string path) where T : Object
        {
            string Find(params string[] exts) => exts.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            Object result = null;
            // Unity loads any imported asset type by path; this stub reads loose files only and
            // gives null for any other type, such as a prefab GameObject.
            if (typeof(T) == typeof(TextAsset) || typeof(T) == typeof(Object))
            {
                var f = Find(".json", ".txt", ".bytes");
                if (f != null) result = new TextAsset(File.ReadAllText(f));
            }
            else if (typeof(T) == typeof(Sprite))
            {
                var f = Find(".png", ".jpg");
                if (f != null) { var tex = new Texture2D(8, 8); tex.LoadImage(File.ReadAllBytes(f)); result = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(.5f, .5f)); }
            }
            else if (typeof(T) == typeof(AudioClip))
            {
                var f = Find(".ogg");
                if (f != null) result = AudioClip.FromOgg(File.ReadAllBytes(f));
            }
            if (result != null) result.name = Path.GetFileName(path);
            return result as T;
        }
        /// <summary>
        /// Unity frees unreferenced assets; this stub frees nothing and returns an operation that
        /// is already finished.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real display size; this stub starts at a fixed 1920 by 1080.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public struct Touch { public Vector2 position; }

    /// <summary>Input state is set by the host for one frame at a time.</summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool mouseDown, mouseUp;
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Unity returns the current touches and axis values; this stub always gives no touches,
        /// and GetAxis always gives 0.
        /// </summary>
        public static Touch[] touches { get { return new Touch[0]; } }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static float GetAxis(string axisName) { return 0f; }
        /// <summary>Host: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        /// <summary>Host: the mouse button goes down (true) or up (false) during the next frame.</summary>
        public static void MouseButton(bool down) { if (down) mouseDown = true; else mouseUp = true; }
        internal static void EndFrame() { keysDown.Clear(); mouseDown = mouseUp = false; }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Unity gives an identifier for each device; this stub gives one fixed string on every
        /// run.
        /// </summary>
        public static string deviceUniqueIdentifier = "linux-device-0001";
        public static string processorType { get { return "x86_64"; } }
    }

    public static class GUIUtility
    {
        /// <summary>The stand-in clipboard; the host may set it.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    /// <summary>
    /// Unity's gravity comes from project settings and can be set; this stub's value is fixed and
    /// read-only.
    /// </summary>
    public static class Physics { public static Vector3 gravity { get { return new Vector3(0, -9.81f, 0); } } }

    /// <summary>JsonUtility on Newtonsoft.Json with Unity's rules: public or [SerializeField] fields only, no properties.</summary>
    public static class JsonUtility
    {
        private sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Cloner.SerializedFields(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            NullValueHandling = NullValueHandling.Ignore,
        };
        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }
}
