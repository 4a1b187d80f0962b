// Stand-in for the Unity engine: the value types and maths the game's scripts use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    /// <summary>A turn about z, the only axis the scripts turn about.</summary>
    public struct Quaternion
    {
        float degrees;

        public static Quaternion identity => new Quaternion();

        /// <summary>
        /// Only z is kept; Unity's Euler uses x and y as well.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { degrees = z };

        public Vector3 eulerAngles => new Vector3(0, 0, (degrees % 360 + 360) % 360);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            double radians = rotation.degrees * Math.PI / 180;
            float cos = (float)Math.Cos(radians), sin = (float)Math.Sin(radians);
            return new Vector3(point.x * cos - point.y * sin, point.x * sin + point.y * cos, point.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color white => new Color(1, 1, 1, 1);

        /// <summary>
        /// Each channel is compared exactly, while Unity's Color equality allows a tiny tolerance.
        /// </summary>
        public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;

        public static bool operator !=(Color x, Color y) => !(x == y);

        public override bool Equals(object other) => other is Color color && this == color;

        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180 / (float)Math.PI;

        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));

        /// <summary>Runs from 0 up to length and back down as t grows.</summary>
        public static float PingPong(float t, float length)
        {
            float along = t - (float)Math.Floor(t / (2 * length)) * 2 * length;
            return length - Math.Abs(along - length);
        }
    }

    public static class Random
    {
        static readonly System.Random numbers = new System.Random();

        public static float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble always stays below 1, so maxInclusive is never returned, though Unity's
            // float Range can return it.
            return minInclusive + (float)numbers.NextDouble() * (maxInclusive - minInclusive);
        }
    }
}
