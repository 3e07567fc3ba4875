// Stand-in for Unity (UnityEngine): the engine's services: Debug to the console, PlayerPrefs in a JSON file,
// Application (OpenURL prints and remembers, internetReachability can be set), Screen, JsonUtility, assets and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityStandIn;

namespace UnityEngine
{
    public static partial class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception)
        {
            Application.exceptions.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
        public static void Break() { }
    }

    /// <summary>Saved in a JSON file in the folder that PLAYERPREFS_DIR names (default: ~/.config/unity-stand-in).</summary>
    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") is string dir && dir.Length > 0
            ? dir : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity-stand-in"), "playerprefs.json");
        static Dictionary<string, object> Values => values ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();

        public static void SetInt(string key, int value) => Values[key] = (long)value;
        public static void SetFloat(string key, float value) => Values[key] = (double)value;
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Values.TryGetValue(key, out object v) && v is double d ? (float)d : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
        /// <summary>Forgets what is in memory, so the next read comes from the file (a new start of the program).</summary>
        public static void Reload() => values = null;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

    public static partial class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> openedURLs = new List<string>();
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        public static string version = "1.0";
        public static string identifier = "com.example.cardgame";
        public static int targetFrameRate = -1;
        public static bool runInBackground;
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "unity-stand-in");
        public static string dataPath => AppContext.BaseDirectory;
        public static string temporaryCachePath => Path.GetTempPath();

        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            if (Frame.quitRequested) return;
            foreach (Component c in Scene.AllComponents().ToList()) if (c is MonoBehaviour) Scene.Call(c, "OnApplicationQuit");
            PlayerPrefs.Save();
            Frame.quitRequested = true;
        }

        internal static void Reset()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            openedURLs.Clear();
            exceptions.Clear();
        }
    }

    public static partial class Screen
    {
        public static bool fullScreen = true;
        public static int sleepTimeout;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static bool autorotateToPortrait, autorotateToLandscapeLeft, autorotateToLandscapeRight, autorotateToPortraitUpsideDown;
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 320;
    }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "Linux PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string processorType => Environment.ProcessorCount + " cores";
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public static partial class Handheld
    {
        public static int vibrations;
        public static void Vibrate() => vibrations++;
    }

    public static partial class Resources
    {
        public static T[] LoadAll<T>(string path) => folders.TryGetValue(path, out Object[] found) ? found.OfType<T>().ToArray() : new T[0];
        public static T Load<T>(string path) where T : Object => null;
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    /// <summary>Public and [SerializeField] fields only, as Unity's serializer sees them; written with Newtonsoft.</summary>
    public static partial class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) =>
                objectType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))).Cast<MemberInfo>().ToList();
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly(), ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            try { return JsonConvert.DeserializeObject(json, type, settings) ?? Activator.CreateInstance(type); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
        public static void FromJsonOverwrite(string json, object target) => JsonConvert.PopulateObject(json, target, settings);
    }

    // ---- assets ----
    public partial class Texture : Object
    {
        public int width = 2, height = 2;
    }
    public partial class Texture2D : Texture
    {
        internal byte[] bytes = new byte[0];
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        public bool LoadImage(byte[] data)
        {
            bytes = data ?? new byte[0];
            return bytes.Length > 0;
        }
        /// <summary>The pixels set on it, as a real PNG (RGBA, top row first); else the bytes given to LoadImage.</summary>
        public byte[] EncodeToPNG()
        {
            if (pixels == null) return bytes;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    for (int x = 0; x < width; x++)
                        foreach (float channel in new[] { pixels[y * width + x].r, pixels[y * width + x].g, pixels[y * width + x].b, pixels[y * width + x].a })
                            zlib.WriteByte((byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255));
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            PngChunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            PngChunk(png, "IDAT", raw.ToArray());
            PngChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] BigEndian(int value) => new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        static void PngChunk(Stream png, string type, byte[] data)
        {
            byte[] typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            png.Write(BigEndian(data.Length));
            png.Write(typed);
            png.Write(BigEndian((int)~crc));
        }
        public byte[] EncodeToJPG() => bytes;
        public byte[] EncodeToJPG(int quality) => bytes;
        public void Apply() { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        Color[] pixels;
        public void SetPixel(int x, int y, Color color) => (pixels ??= new Color[width * height])[y * width + x] = color;
        public Color GetPixel(int x, int y) => Color.white;
        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            return true;
        }
    }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public partial class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
    }
    public partial class Material : Object { public Color color = Color.white; }
    public partial class Font : Object { }
    public partial class AudioClip : Object { public float length = 1f; }
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed partial class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed partial class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed partial class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed partial class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract partial class PropertyAttribute : Attribute { }
    public sealed partial class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed partial class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed partial class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public sealed partial class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed partial class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    public sealed partial class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }
}
