// Stand-in for the Unity engine: its plain parts. The renderer, the physics engine, audio output
// and the Android device are not rebuilt: their components keep their settings, nothing moves or
// is drawn, sounds and device calls print a line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, whereas Unity reports the actual screen or window
        /// size, which the camera conversions depend on.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Always false in this stub; in Unity it is true when running inside the editor.
        /// </summary>
        public static bool isEditor => false;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    /// <summary>An orthographic camera; the point conversions are plain orthographic maths.</summary>
    public class Camera : Behaviour
    {
        public Color backgroundColor;
        public float orthographicSize = 5f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        Vector3 ViewSize => new Vector3(2 * orthographicSize * Screen.width / Screen.height, 2 * orthographicSize);
        Vector3 ScreenSize => new Vector3(Screen.width, Screen.height);

        public Vector3 WorldToViewportPoint(Vector3 p) =>
            new Vector3((p.x - transform.position.x) / ViewSize.x + 0.5f, (p.y - transform.position.y) / ViewSize.y + 0.5f, p.z - transform.position.z);
        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            new Vector3((v.x - 0.5f) * ViewSize.x + transform.position.x, (v.y - 0.5f) * ViewSize.y + transform.position.y, v.z + transform.position.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * ScreenSize.x, v.y * ScreenSize.y, v.z);
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / ScreenSize.x, s.y / ScreenSize.y, s.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>A blank placeholder for the art; it has only its name.</summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Console.WriteLine("[sound] " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public void Clear() { }
        public void Simulate(float t) { }
        public void Play() { }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        internal Collision2D(GameObject gameObject, Vector2 relativeVelocity)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
        }
        public GameObject gameObject { get; }
        public Vector2 relativeVelocity { get; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static float defaultContactOffset = 0.01f;
        public static float baumgarteTOIScale = 0.75f;

        /// <summary>The first active box collider whose box, centred on its object, holds the point.</summary>
        public static Collider2D OverlapPoint(Vector2 point) =>
            Object.FindObjectsOfType<BoxCollider2D>().FirstOrDefault(box => box.enabled
                && Math.Abs(point.x - box.transform.position.x) <= box.size.x / 2
                && Math.Abs(point.y - box.transform.position.y) <= box.size.y / 2);
    }

    /// <summary>There is no Android device here: a call prints itself.</summary>
    public class AndroidJavaObject
    {
        readonly string name;
        public AndroidJavaObject(string name) { this.name = name; }
        public void Call(string methodName) => Console.WriteLine("[android] " + name + "." + methodName + "()");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaClass(string className) : base(className) { this.className = className; }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)(object)new AndroidJavaObject(className + "." + fieldName);
    }

    /// <summary>Kept in memory and written through to PlayerPrefs.json in the current folder.</summary>
    public static class PlayerPrefs
    {
        const string FilePath = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        /// <summary>
        /// Every change is written to the file at once, whereas Unity's PlayerPrefs reach disk on
        /// PlayerPrefs.Save or when the application quits.
        /// </summary>
        static void Write() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
        public static void SetString(string key, string value) { Values[key] = value; Write(); }
        public static void DeleteKey(string key) { Values.Remove(key); Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
    }

    /// <summary>Public fields to and from JSON.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json also writes public properties and skips private [SerializeField]
        /// fields, unlike Unity's JsonUtility, which writes public and [SerializeField] fields but
        /// no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
