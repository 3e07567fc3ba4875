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
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception)
        {
            Application.exceptions.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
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
        public static void SetString(string key, string value) => Values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out object v) && v is long l ? (int)l : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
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
    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft }

    public static partial class Application
    {
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static readonly List<string> openedURLs = new List<string>();
        public static readonly List<Exception> exceptions = new List<Exception>();
        /// <summary>
        /// Fixed to LinuxPlayer, unlike Unity, where it reports the platform the build runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version = "1.0";
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "unity-stand-in");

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
        /// <summary>
        /// A fixed portrait size that ignores orientation, unlike Unity's, which follows the
        /// current screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static partial class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static partial class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string deviceModel => "Linux PC";
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string processorType => Environment.ProcessorCount + " cores";
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }

    public static partial class Handheld
    {
        public static int vibrations;
        public static void Vibrate() => vibrations++;
    }

    public static partial class Resources
    {
        public static T[] LoadAll<T>(string path) => folders.TryGetValue(path, out Object[] found) ? found.OfType<T>().ToArray() : new T[0];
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

        /// <summary>
        /// Dictionary fields are written by Newtonsoft here, whereas Unity's JsonUtility skips
        /// them.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            try { return JsonConvert.DeserializeObject(json, type, settings) ?? Activator.CreateInstance(type); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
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
        /// <summary>
        /// Stores the bytes without decoding them, so width and height stay unchanged and any
        /// non-empty data counts as success; Unity decodes PNG or JPG data, resizes the texture and
        /// returns false on bytes it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            bytes = data ?? new byte[0];
            return bytes.Length > 0;
        }
        /// <summary>The pixels set on it, as a real PNG (RGBA, top row first); else the bytes given to LoadImage.</summary>
        public byte[] EncodeToPNG()
        {
            // With no SetPixel call, the bytes from LoadImage come back as they were rather than a
            // fresh encoding of the texture.
            if (pixels == null) return bytes;
            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    foreach (Color c in pixels.AsSpan(y * width, width))
                        foreach (float channel in new[] { c.r, c.g, c.b, c.a })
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
        public void Apply() { }
        /// <summary>
        /// Does nothing here, unlike Unity, which copies pixels from the active render target, so a
        /// screenshot read this way encodes only what LoadImage stored.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        Color[] pixels;
        public void SetPixel(int x, int y, Color color) => (pixels ??= new Color[width * height])[y * width + x] = color;
    }
    public enum TextureFormat { RGB24 = 3 }
    public partial class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        /// <summary>
        /// The rect and pivot are ignored, whereas Unity's sprite uses them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
    }
    public partial class AudioClip : Object { public float length = 1f; }
    public partial class ScriptableObject : Object
    {
    }

    // ---- attributes ----
    [AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public abstract partial class PropertyAttribute : Attribute { }
    public sealed partial class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
}
