// Stand-in for the Unity engine's Quaternion: a rotation. Euler angles are in degrees and applied
// in the engine's order (z, then x, then y).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float p_x, float p_y, float p_z, float p_w)
        {
            x = p_x;
            y = p_y;
            z = p_z;
            w = p_w;
        }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion Euler(Vector3 p_euler) => Euler(p_euler.x, p_euler.y, p_euler.z);

        public static Quaternion Euler(float p_x, float p_y, float p_z)
        {
            return Axis(0, p_y) * Axis(1, p_x) * Axis(2, p_z);
        }

        // p_axis: 0 = y, 1 = x, 2 = z.
        private static Quaternion Axis(int p_axis, float p_degrees)
        {
            float half = p_degrees * Mathf.Deg2Rad * 0.5f;
            float s = MathF.Sin(half);
            return p_axis == 0 ? new Quaternion(0f, s, 0f, MathF.Cos(half))
                : p_axis == 1 ? new Quaternion(s, 0f, 0f, MathF.Cos(half))
                : new Quaternion(0f, 0f, s, MathF.Cos(half));
        }

        public static Quaternion Inverse(Quaternion p_q) => new Quaternion(-p_q.x, -p_q.y, -p_q.z, p_q.w);

        public static float Dot(Quaternion p_a, Quaternion p_b) => p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z + p_a.w * p_b.w;

        /// <summary>
        /// Normalized linear interpolation along the shorter way, p_t clamped to 0..1.
        /// </summary>
        public static Quaternion Lerp(Quaternion p_a, Quaternion p_b, float p_t)
        {
            float t = Mathf.Clamp01(p_t);
            float sign = Dot(p_a, p_b) < 0f ? -1f : 1f;
            var q = new Quaternion(
                p_a.x + (sign * p_b.x - p_a.x) * t,
                p_a.y + (sign * p_b.y - p_a.y) * t,
                p_a.z + (sign * p_b.z - p_a.z) * t,
                p_a.w + (sign * p_b.w - p_a.w) * t);
            float length = MathF.Sqrt(Dot(q, q));
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion operator *(Quaternion p_a, Quaternion p_b)
        {
            return new Quaternion(
                p_a.w * p_b.x + p_a.x * p_b.w + p_a.y * p_b.z - p_a.z * p_b.y,
                p_a.w * p_b.y + p_a.y * p_b.w + p_a.z * p_b.x - p_a.x * p_b.z,
                p_a.w * p_b.z + p_a.z * p_b.w + p_a.x * p_b.y - p_a.y * p_b.x,
                p_a.w * p_b.w - p_a.x * p_b.x - p_a.y * p_b.y - p_a.z * p_b.z);
        }

        /// <summary>
        /// Without a ? in front? No, plainly: For a quaternion of unit length this gives the
        /// engine's rotated vector, but for any other length the result differs from the engine's,
        /// because this conjugates the vector's quaternion with the conjugate rather than with the
        /// engine's expanded unit-length formula.
        /// </summary>
        public static Vector3 operator *(Quaternion p_q, Vector3 p_v)
        {
            Quaternion r = p_q * new Quaternion(p_v.x, p_v.y, p_v.z, 0f) * Inverse(p_q);
            return new Vector3(r.x, r.y, r.z);
        }

        /// <summary>
        /// Equal when they are (almost) the same rotation, as the engine compares them.
        /// </summary>
        public static bool operator ==(Quaternion p_a, Quaternion p_b) => Dot(p_a, p_b) > 0.999999f;

        public static bool operator !=(Quaternion p_a, Quaternion p_b) => !(p_a == p_b);

        public override bool Equals(object p_other) => p_other is Quaternion other && x == other.x && y == other.y && z == other.z && w == other.w;

        public override int GetHashCode() => HashCode.Combine(x, y, z, w);

        public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
    }
}
