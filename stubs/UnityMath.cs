// Stand-in for the Unity engine's math types (namespace UnityEngine): only the members that the scripts call.
// Quaternion.Euler uses Unity's order (Z, then X, then Y) and eulerAngles reads back in 0..360 as Unity's do.
using System;
using System.Linq;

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

        public static Vector2 one => new Vector2(1, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components in this stub, while Unity returns a zero vector for
        /// one too small to normalize.
        /// </summary>
        internal Vector3 normalized => this * (1 / magnitude);
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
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

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(axis, v) * 2;
            return v + t * q.w + Vector3.Cross(axis, t);
        }

        public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            float half = degrees * MathF.PI / 360;
            Vector3 v = axis * MathF.Sin(half);
            return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
        }

        /// <summary>
        /// A zero forward gives NaN components in this stub, while Unity returns identity.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(upwards, f).normalized, u = Vector3.Cross(f, r);
            // The rotation matrix has the columns r, u, f.
            float trace = r.x + u.y + f.z, s;
            if (trace > 0)
            {
                s = MathF.Sqrt(trace + 1) * 2;
                return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            s = MathF.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
        }

        public Vector3 eulerAngles
        {
            get
            {
                // Rows of the rotation matrix R = Ry * Rx * Rz, read back to angles.
                float m12 = 2 * (y * z - w * x);
                float sinX = Math.Clamp(-m12, -1, 1);
                if (MathF.Abs(sinX) > 0.9999f)
                    return Wrap(MathF.Asin(sinX), MathF.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z)), 0);
                return Wrap(MathF.Asin(sinX), MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y)), MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z)));
            }
        }

        static Vector3 Wrap(params float[] radians)
        {
            float[] d = radians.Select(r => (r * 180 / MathF.PI % 360 + 360) % 360).ToArray();
            return new Vector3(d[0], d[1], d[2]);
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        internal Quaternion Normalized()
        {
            float m = MathF.Sqrt(x * x + y * y + z * z + w * w);
            return m > 0 ? new Quaternion(x / m, y / m, z / m, w / m) : identity;
        }
    }

    public static class Mathf
    {
        static readonly int[] permutation = Permutation();

        public static float Abs(float f) => MathF.Abs(f);
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        internal static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;

        // Perlin's gradient noise, in 0..1.
        public static float PerlinNoise(float x, float y)
        {
            float fx = MathF.Floor(x), fy = MathF.Floor(y);
            int xi = (int)fx & 255, yi = (int)fy & 255;
            x -= fx;
            y -= fy;
            float u = x * x * x * (x * (x * 6 - 15) + 10), v = y * y * y * (y * (y * 6 - 15) + 10);
            int[] p = permutation;
            float bottom = Lerp(Gradient(p[p[xi] + yi], x, y), Gradient(p[p[xi + 1] + yi], x - 1, y), u);
            float top = Lerp(Gradient(p[p[xi] + yi + 1], x, y - 1), Gradient(p[p[xi + 1] + yi + 1], x - 1, y - 1), u);
            // The result is clamped into 0..1 here, while Unity's noise may fall slightly outside
            // that range.
            return Clamp01((Lerp(bottom, top, v) + 1) / 2);
        }

        static float Gradient(int hash, float x, float y) => ((hash & 1) == 0 ? x : -x) + ((hash & 2) == 0 ? y : -y);

        static int[] Permutation()
        {
            int[] p = Enumerable.Range(0, 256).ToArray();
            new System.Random(0).Shuffle(p);
            return p.Concat(p).ToArray();
        }
    }

    public static class Random
    {
        static int seedValue = Environment.TickCount;
        static System.Random generator = new System.Random(seedValue);

        /// <summary>
        /// NextDouble never reaches 1, while Unity's Random.value includes 1.0.
        /// </summary>
        public static float value => (float)generator.NextDouble();

        public static int seed
        {
            get => seedValue;
            set
            {
                seedValue = value;
                generator = new System.Random(value);
            }
        }
    }
}
