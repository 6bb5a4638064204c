// A stand-in for the Unity engine, not Unity: vectors, rotations about z, Mathf and Color.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        /// <summary>
        /// A zero vector gives NaN components here, whereas Unity returns a zero vector.
        /// </summary>
        public Vector2 normalized => this / magnitude;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => a * d;
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 back => new Vector3(0f, 0f, -1f);

        /// <summary>
        /// Ignores z, unlike Unity's Vector3.Distance.
        /// </summary>
        public static float Distance(Vector3 a, Vector3 b) => ((Vector2)(a - b)).magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    // Every rotation of the scripts is about z, so only z and w are held.
    public struct Quaternion
    {
        public float z, w;

        public static Quaternion identity => new Quaternion { w = 1f };

        public Vector3 eulerAngles => new Vector3(0f, 0f, Transform.Wrap(Math.Atan2(2.0 * z * w, (double)w * w - (double)z * z) * 180.0 / Math.PI));

        /// <summary>
        /// Ignores x and y, which Unity's Euler uses.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { z = (float)double.SinPi(z / 360.0), w = (float)double.CosPi(z / 360.0) };

        /// <summary>
        /// Only the axis's z is used, whereas Unity rotates about the full axis.
        /// </summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis) => Euler(0f, 0f, angle * axis.z);

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            float z = Mathf.Lerp(a.z, b.z, t), w = Mathf.Lerp(a.w, b.w, t), length = (float)Math.Sqrt(z * z + w * w);
            return new Quaternion { z = z / length, w = w / length };
        }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) => (float)Math.Sqrt(f);

        public static float Lerp(float a, float b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return a * (1f - t) + b * t;
        }

        public static float SmoothStep(float from, float to, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return Lerp(from, to, t * t * (3f - 2f * t));
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color yellow => new Color(1f, 1f, 0f, 1f);
        public static Color blue => new Color(0f, 0f, 1f, 1f);
    }
}
