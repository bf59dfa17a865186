// Stand-in for UnityEngine's runtime services: Debug (to the console), Application, PlayerPrefs (a
// file under persistentDataPath), Resources (files under the output's Resources folder; prefabs that
// the host registers), TextAsset, placeholder art assets, JsonUtility (System.Text.Json), WWW and
// WWWForm (HttpClient; the game server's host is pointed at GAME_SERVER_URL; a bundle from the server
// takes 60 frames), AssetBundle (a JSON file: a name and scene names), Caching (downloaded bundles kept
// under the data folder), Screen, Input,
// Handheld (a full-screen movie plays nothing and returns at once), GUILayout (its buttons are never
// drawn, so never pressed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Every line logged, for the host and tests to read.</summary>
        public static event Action<LogType, string> LogMessageReceived;
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            LogMessageReceived?.Invoke(type, text);
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.WriteLine(type + ": " + text);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Unknown = 42 }

    public static class Application
    {
        static string _persistentDataPath;
        /// <summary>GAME_PERSISTENT_DATA_PATH points it at a folder; else a folder under the user's local data.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    _persistentDataPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                    if (string.IsNullOrEmpty(_persistentDataPath))
                        _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityGame");
                    Directory.CreateDirectory(_persistentDataPath);
                }
                return _persistentDataPath;
            }
            // This setter exists only in this stub; Unity's persistentDataPath is read-only. It
            // clears the cached PlayerPrefs, so the next read loads the PlayerPrefs.json in the
            // new folder.
            set { _persistentDataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string version { get; set; } = "1.0.0";
        /// <summary>
        /// These values are fixed whatever machine runs the code, unlike Unity, which reports the
        /// real platform, editor and device.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static event Action<string> URLOpened;
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); URLOpened?.Invoke(url); }
        /// <summary>
        /// The process keeps running here, whereas a Unity player exits on Quit.
        /// </summary>
        public static void Quit() { Debug.Log("Application.Quit"); }
        /// <summary>
        /// No file is written, unlike Unity, which saves a PNG of the screen.
        /// </summary>
        public static void CaptureScreenshot(string filename) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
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
        internal static void Reload() { values = null; }
        /// <summary>
        /// Every set writes the whole file at once. Unity holds changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        static void Put(string key, string value) { Values[key] = value; Save(); }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
        public static void SetInt(string key, int value) { Put(key, "i:" + value); }
        public static void SetFloat(string key, float value) { Put(key, "f:" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Put(key, "s:" + value); }
        static string Raw(string key, char kind) { return Values.TryGetValue(key, out var v) && v.Length > 1 && v[0] == kind ? v.Substring(2) : null; }
        public static int GetInt(string key, int defaultValue = 0) { var v = Raw(key, 'i'); return v != null ? int.Parse(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { var v = Raw(key, 'f'); return v != null ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Raw(key, 's') ?? defaultValue; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() { data = new byte[0]; }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public byte[] bytes { get { return data; } }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 8;
        public virtual int height { get; set; } = 8;
    }
    /// <summary>A blank placeholder: nothing is drawn.</summary>
    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The data is not decoded, and the texture keeps its old size. Any non-empty array gives
        /// true, whereas Unity returns false for bytes that are not a PNG or JPEG and resizes the
        /// texture to the image.
        /// </summary>
        public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
        public void Apply() { }
    }
    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get { return new Rect(0, 0, texture != null ? texture.width : 0, texture != null ? texture.height : 0); } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture != null ? texture.name : "" }; }
    }

    public static class Resources
    {
        /// <summary>The folder that stands for Assets/Resources: the output's Resources folder.</summary>
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject) || typeof(Component).IsAssignableFrom(typeof(T)))
            {
                if (!EngineHost.prefabs.TryGetValue(path, out var prefab)) return null;
                return typeof(T) == typeof(GameObject) ? (T)(Object)prefab : prefab.GetComponent<T>();
            }
            string dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Where(f => !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
            if (file == null && EngineHost.prefabs.TryGetValue(path, out var go) && go is T) return (T)(Object)go;
            return file == null ? null : Make<T>(file);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
            {
                string prefix = path.TrimEnd('/') + "/";
                return EngineHost.prefabs.Where(p => path == "" || p.Key.StartsWith(prefix)).Select(p => (T)(Object)p.Value).ToArray();
            }
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Make<T>(f)).Where(a => a != null).ToArray();
        }

        static T Make<T>(string file) where T : Object
        {
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            // The asset made depends only on T and not on the file's kind. A text file asked for
            // as Texture2D gives an 8x8 texture, and an image asked for as TextAsset gives its raw
            // bytes; in both cases Unity would return null.
            if (typeof(T) == typeof(Sprite)) asset = new Sprite { name = name, texture = new Texture2D(8, 8) { name = name } };
            else if (typeof(T) == typeof(Texture2D) || typeof(T) == typeof(Texture)) asset = new Texture2D(8, 8) { name = name };
            else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip { name = name };
            else if (typeof(T) == typeof(Material)) asset = new Material((Shader)null) { name = name };
            else asset = new TextAsset(name, File.ReadAllBytes(file));
            return asset as T;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
        /// <summary>
        /// System.Text.Json also writes public properties and skips private fields marked
        /// SerializeField. Unity's JsonUtility writes public fields and SerializeField fields but
        /// no properties.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static string ToJson(object obj, bool prettyPrint) { return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint }); }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    /// <summary>
    /// A bundle is a JSON file, {"name": …, "scenes": [scene names]}; the scenes of the loaded bundles
    /// can be loaded (the host builds them).
    /// </summary>
    public sealed class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        string[] scenes = new string[0];
        internal static AssetBundle Load(byte[] data)
        {
            JsonElement json = JsonDocument.Parse(data).RootElement;
            var bundle = new AssetBundle { name = json.GetProperty("name").GetString(), scenes = json.GetProperty("scenes").EnumerateArray().Select(e => e.GetString()).ToArray() };
            loaded.Add(bundle);
            return bundle;
        }
        internal static bool HoldsScene(string scene) { return loaded.Any(b => b.scenes.Contains(scene)); }
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; loaded.Remove(this); }
        public string[] GetAllScenePaths() { return scenes; }
    }

    /// <summary>
    /// Downloads with HttpClient. URLs on the game's server host (http://game-server.example) go to
    /// GAME_SERVER_URL, http://127.0.0.1:8765 unless set; file:// URLs read the file.
    /// </summary>
    public sealed class WWW : CustomYieldInstruction, IDisposable
    {
        const string GameServerHost = "http://game-server.example";
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;
        string _error;

        public static string GameServerUrl
        {
            get { var v = Environment.GetEnvironmentVariable("GAME_SERVER_URL"); return string.IsNullOrEmpty(v) ? "http://127.0.0.1:8765" : v.TrimEnd('/'); }
        }

        public WWW(string url) : this(url, null, false) { }
        public WWW(string url, WWWForm form) : this(url, form, false) { }
        /// <summary>A bundle from the server takes this many frames (2 s) to come, its progress rising evenly.</summary>
        const int BundleDownloadFrames = 60;
        readonly int startFrame = Time.frameCount, frames;
        readonly bool wantBundle;
        AssetBundle bundle;

        WWW(string url, WWWForm form, bool wantBundle, int version = 0)
        {
            this.url = url;
            this.wantBundle = wantBundle;
            if (wantBundle && !url.StartsWith("file://")) frames = BundleDownloadFrames;
            string target = url.StartsWith(GameServerHost) ? GameServerUrl + url.Substring(GameServerHost.Length) : url;
            System.Threading.Interlocked.Increment(ref Engine.downloads);
            task = Task.Run(() => Fetch(target, form, wantBundle, version));
        }

        async Task Fetch(string target, WWWForm form, bool wantBundle, int version)
        {
            try
            {
                if (target.StartsWith("file://"))
                {
                    string path = target.Substring("file://".Length);
                    if (!File.Exists(path)) { _error = "Couldn't open file " + path; return; }
                    data = File.ReadAllBytes(path);
                }
                else
                {
                    HttpResponseMessage response = form == null
                        ? await client.GetAsync(target)
                        : await client.PostAsync(target, new FormUrlEncodedContent(form.fields));
                    data = await response.Content.ReadAsByteArrayAsync();
                    responseHeaders = response.Headers.Concat(response.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                if (wantBundle && _error == null && frames > 0)
                {
                    // Kept in the cache under the URL's file name (the bundle's id) and version.
                    Directory.CreateDirectory(Caching.folder);
                    File.WriteAllBytes(Path.Combine(Caching.folder, Path.GetFileName(new Uri(target).AbsolutePath) + "_" + version), data);
                }
            }
            catch (Exception e)
            {
                _error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            finally { System.Threading.Interlocked.Decrement(ref Engine.downloads); }
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            if (!url.Contains("://")) return new WWW("file://" + Path.Combine(Caching.folder, url + "_" + version), null, true);
            return new WWW(url, null, true, version);
        }

        public string url { get; }
        /// <summary>Done no earlier than the frame after the one it was started in, as in Unity.</summary>
        public bool isDone { get { return task.IsCompleted && Time.frameCount - startFrame >= Math.Max(1, frames); } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// A request other than a bundle from the server always reports 0.5 until it is done. Unity
        /// reports the real download progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : frames > 0 ? Math.Min(0.99f, (Time.frameCount - startFrame) / (float)frames) : 0.5f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? _error : null; } }
        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        /// <summary>The bundle, loaded on the first read of a bundle request that succeeded.</summary>
        public AssetBundle assetBundle { get { if (bundle == null && wantBundle && isDone && _error == null) bundle = AssetBundle.Load(data); return bundle; } }
        /// <summary>A PNG's size from its header; anything else gives Unity's 8x8 error texture.</summary>
        public Texture2D texture
        {
            get
            {
                byte[] b = bytes;
                bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                // The width and height are read big-endian from the PNG header, at bytes 16 to 19
                // and 20 to 23. JPEG data also gives 8x8 here, though Unity decodes JPEG to its
                // real size.
                return png ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : new Texture2D(8, 8);
            }
        }
        public Texture2D textureNonReadable { get { return texture; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    public static class Caching
    {
        internal static string folder { get { return Path.Combine(Application.persistentDataPath, "BundleCache"); } }
        public static long spaceFree { get { try { return new DriveInfo(Application.persistentDataPath).AvailableFreeSpace; } catch { return 0L; } } }
        public static bool IsVersionCached(string url, int version) { return File.Exists(Path.Combine(folder, url + "_" + version)); }
        public static bool ClearCache() { if (Directory.Exists(folder)) Directory.Delete(folder, true); return true; }
    }

    public enum FullScreenMovieControlMode { CancelOnInput = 2 }

    public static class Handheld
    {
        /// <summary>Nothing is shown: the call returns at once, as if the movie had been played to its end.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return false; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here; in Unity, Screen.width and height are read-only and follow the window or
        /// display.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get { return 160f; } }
    }
}

// Namespaces the code imports without using anything from them.
namespace UnityEngine.Networking { internal static class NamespaceMarker { } }
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
