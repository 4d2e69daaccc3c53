// Stand-in for the Unity engine's Vector3: a 3D point or direction.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float p_x, float p_y, float p_z)
        {
            x = p_x;
            y = p_y;
            z = p_z;
        }

        public Vector3(float p_x, float p_y) : this(p_x, p_y, 0f)
        {
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public static Vector3 one => new Vector3(1f, 1f, 1f);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static float Distance(Vector3 p_a, Vector3 p_b) => (p_a - p_b).magnitude;

        /// <summary>
        /// Linear interpolation, p_t clamped to 0..1.
        /// </summary>
        public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t) => p_a + (p_b - p_a) * Mathf.Clamp01(p_t);

        public static Vector3 Scale(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z);

        public static Vector3 operator +(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z);

        public static Vector3 operator -(Vector3 p_a, Vector3 p_b) => new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z);

        public static Vector3 operator *(Vector3 p_a, float p_d) => new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d);

        /// <summary>
        /// Equal when closer than 1e-5, as the engine compares vectors.
        /// </summary>
        public static bool operator ==(Vector3 p_a, Vector3 p_b) => (p_a - p_b).magnitude < 1e-5f;

        public static bool operator !=(Vector3 p_a, Vector3 p_b) => !(p_a == p_b);

        public bool Equals(Vector3 p_other) => x == p_other.x && y == p_other.y && z == p_other.z;

        public override bool Equals(object p_other) => p_other is Vector3 other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(x, y, z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }
}
