// The engine's stand-in (not the engine): assets and Resources, sprites, sound, colliders, player
// prefs, JSON, WWW, and the Android bridge, whose activity prints each call it gets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>A prefab the scene registered under path; else Resources/path.json, .txt, .png or .wav in the output.</summary>
        public static Object Load(string path)
        {
            if (Host.prefabs.TryGetValue(path, out var prefab)) return prefab;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var name = Path.GetFileName(path);
            if (File.Exists(file + ".json")) return new TextAsset { name = name, text = File.ReadAllText(file + ".json") };
            if (File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            if (File.Exists(file + ".png"))
            {
                var texture = new Texture2D(1, 1);
                texture.LoadImage(File.ReadAllBytes(file + ".png"));
                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                sprite.name = name;
                return sprite;
            }
            if (File.Exists(file + ".wav"))
            {
                var wav = File.ReadAllBytes(file + ".wav");
                return new AudioClip { name = name, length = (wav.Length - 44) / (float)BitConverter.ToInt32(wav, 28) };
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG header; false for bytes that are not a PNG. No pixels are decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data == null || data.Length < 24 || !data.Take(8).SequenceEqual(signature)) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        /// <summary>
        /// Does nothing in this stub; Unity's Apply uploads changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Rect textureRect => rect;

        /// <summary>
        /// The pivot argument is ignored here, while Unity stores it on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float playedAt;
        AudioClip played;

        public void Play()
        {
            played = clip;
            playedAt = Time.unscaledTime;
        }

        public bool isPlaying => played && Time.unscaledTime - playedAt < played.length;
    }

    public class ParticleSystem : Component
    {
        float startSize = 1;

        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public float startSize { get => system.startSize; set => system.startSize = value; }
        }
    }

    public class Animator : Behaviour { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    /// <summary>A box of size centred on the transform.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Vector3 center, Vector2 otherSize)
        {
            var p = transform.position;
            return Math.Abs(p.x - center.x) * 2 <= size.x + otherSize.x && Math.Abs(p.y - center.y) * 2 <= size.y + otherSize.y;
        }
    }

    /// <summary>
    /// Here a polygon collider is the same box as Collider2D; Unity's PolygonCollider2D is shaped
    /// by its points and has no size.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public struct ContactPoint2D { }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost at exit, whereas Unity's PlayerPrefs persist
        /// between runs; only ints are kept here.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    /// <summary>Fetches the URL when made; when that fails, bytes is empty and error says why.</summary>
    public class WWW
    {
        public byte[] bytes = new byte[0];
        public string error;

        /// <summary>
        /// The download blocks inside the constructor, with a 10 second timeout; Unity's WWW
        /// downloads in the background and is polled or yielded on.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                    bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.Message;
                Debug.LogWarning("WWW " + url + ": " + error);
            }
        }
    }

    /// <summary>The Android bridge. Its "currentActivity" is the activity's stand-in: each call is printed and kept in Sent.</summary>
    public class AndroidJavaObject
    {
        public static readonly List<string> Sent = new List<string>();
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args)
        {
            var line = className + "." + methodName + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
            Sent.Add(line);
            Console.WriteLine(line);
        }

        /// <summary>
        /// Returns a new object named after the field instead of reading a Java static, so calls on
        /// currentActivity print as currentActivity.method(...).
        /// </summary>
        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
