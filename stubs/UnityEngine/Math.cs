// Plain stand-in for the Unity engine, not the engine: transforms and the vector and quaternion
// maths the game's scripts use, with Unity's conventions (left-handed, y up, degrees, Euler angles
// applied z, then x, then y).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position and rotation are kept in world space; the parent only makes the hierarchy that
    /// activation and GetComponentInChildren follow.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// Unlike Unity, setting it moves only this transform: children keep their world positions
        /// and are not carried along.
        /// </summary>
        public Vector3 position { get; set; }

        /// <summary>
        /// Likewise, rotating a parent leaves its children's rotations and positions unchanged,
        /// unlike Unity.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public void Rotate(Vector3 eulers)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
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

        public Vector3(float x, float y) : this(x, y, 0)
        {
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this / m : zero;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>
        /// Equal when closer than 1e-5, as in Unity.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) { return Dot(a - b, a - b) < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object other) { return other is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp(t, 0, 1);
        }

        /// <summary>
        /// The angle in degrees between the two directions, 0 to 180.
        /// </summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float m = from.magnitude * to.magnitude;
            if (m < 1e-15f)
            {
                return 0;
            }
            return (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / m, -1, 1)) * 180 / Math.PI);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0:0.00}, {1:0.00})", x, y); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return Axis(Vector3.up, y) * Axis(new Vector3(1, 0, 0), x) * Axis(Vector3.forward, z);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            double half = degrees * Math.PI / 360;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        /// <summary>
        /// Euler angles in degrees, each 0 to 360, read back from the rotation matrix.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                double m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                double m12 = 2 * (y * z - w * x);
                double ex = Math.Asin(Math.Clamp(-m12, -1, 1));
                double ey, ez;
                if (Math.Abs(m12) < 0.9999)
                {
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    double m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
                    ey = Math.Atan2(-m20, m00);
                    ez = 0;
                }
                return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
            }
        }

        static float Degrees(double radians)
        {
            double d = radians * 180 / Math.PI % 360;
            return (float)(d < 0 ? d + 360 : d);
        }

        /// <summary>
        /// The rotation whose forward is the given direction and whose up is as near world up as it
        /// can be; identity for a zero direction.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            // Unity also logs that the viewing vector is zero; this stub returns identity
            // silently.
            if (f == Vector3.zero)
            {
                return identity;
            }
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            if (r == Vector3.zero)
            {
                r = new Vector3(1, 0, 0);
            }
            Vector3 u = Vector3.Cross(f, r);
            double trace = r.x + u.y + f.z;
            Quaternion q;
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1) * 2;
                q = new Quaternion((float)((u.z - f.y) / s), (float)((f.x - r.z) / s), (float)((r.y - u.x) / s), (float)(s / 4));
            }
            else if (r.x > u.y && r.x > f.z)
            {
                double s = Math.Sqrt(1 + r.x - u.y - f.z) * 2;
                q = new Quaternion((float)(s / 4), (float)((u.x + r.y) / s), (float)((f.x + r.z) / s), (float)((u.z - f.y) / s));
            }
            else if (u.y > f.z)
            {
                double s = Math.Sqrt(1 + u.y - r.x - f.z) * 2;
                q = new Quaternion((float)((u.x + r.y) / s), (float)(s / 4), (float)((f.y + u.z) / s), (float)((f.x - r.z) / s));
            }
            else
            {
                double s = Math.Sqrt(1 + f.z - r.x - u.y) * 2;
                q = new Quaternion((float)((f.x + r.z) / s), (float)((f.y + u.z) / s), (float)(s / 4), (float)((r.y - u.x) / s));
            }
            return q.Normalized();
        }

        /// <summary>
        /// Normalised linear interpolation along the shorter way, t clamped to 0..1.
        /// </summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            return new Quaternion(
                a.x + (sign * b.x - a.x) * t,
                a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t,
                a.w + (sign * b.w - a.w) * t).Normalized();
        }

        Quaternion Normalized()
        {
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return m < 1e-8f ? identity : new Quaternion(x / m, y / m, z / m, w / m);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180;

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        }

        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : value > max ? max : value;
        }

        public static float Pow(float f, float p)
        {
            return (float)Math.Pow(f, p);
        }

        public static float Tan(float f)
        {
            return (float)Math.Tan(f);
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            // Numbers come from System.Random, so a seed gives a different sequence than Unity's
            // generator gives for it.
            generator = new System.Random(seed);
        }

        /// <summary>
        /// A float from min to max, both included.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        /// <summary>
        /// An int from min included to max excluded; min when they are equal.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }
    }
}
