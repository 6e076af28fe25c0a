// Stand-in for the Unity engine: vectors, colours, gradients and maths helpers.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        /// <summary>
        /// Exact float comparison here, whereas Unity's Vector2 == treats vectors that differ by a
        /// tiny amount as equal, so nearly equal results compare unequal in this stub.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override bool Equals(object other) => other is Vector2 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * t;
        }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Quaternion
    {
        /// <summary>
        /// All four components are zero in this stub, while Unity's identity has w set to 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) : this(r, g, b, 1f) { }
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
        /// <summary>
        /// t is not clamped here, unlike Unity's Color.Lerp, which clamps it to 0..1; Blend passes
        /// values in (0, 1] when key times rise.
        /// </summary>
        internal static Color Lerp(Color from, Color to, float t) =>
            new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
    }

    public class Gradient
    {
        GradientColorKey[] colorKeys;
        GradientAlphaKey[] alphaKeys;

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>Blends linearly between the keys on each side of time; clamped outside them.</summary>
        public Color Evaluate(float time)
        {
            Color c = Blend(colorKeys, k => k.time, k => k.color, time);
            c.a = Blend(alphaKeys, k => k.time, k => new Color(0, 0, 0, k.alpha), time).a;
            return c;
        }

        static Color Blend<T>(T[] keys, Func<T, float> timeOf, Func<T, Color> colorOf, float time)
        {
            if (time <= timeOf(keys[0])) return colorOf(keys[0]);
            for (int i = 1; i < keys.Length; i++)
                if (time <= timeOf(keys[i]))
                    return Color.Lerp(colorOf(keys[i - 1]), colorOf(keys[i]), (time - timeOf(keys[i - 1])) / (timeOf(keys[i]) - timeOf(keys[i - 1])));
            return colorOf(keys[keys.Length - 1]);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Vector2 size => new Vector2(width, height);
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws ArgumentException when min is greater than max, whereas Unity's
        /// Mathf.Clamp returns a value without throwing.
        /// </summary>
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        internal static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min up to max, max excluded.</summary>
        public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
    }
}
