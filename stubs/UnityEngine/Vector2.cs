// Stand-in for the Unity engine's Vector2: a 2D point or direction; it converts to and from Vector3
// (z dropped or 0) as the engine's does.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;

        public Vector2(float p_x, float p_y)
        {
            x = p_x;
            y = p_y;
        }

        public static Vector2 zero => new Vector2(0f, 0f);

        public static Vector2 operator +(Vector2 p_a, Vector2 p_b) => new Vector2(p_a.x + p_b.x, p_a.y + p_b.y);

        public static bool operator ==(Vector2 p_a, Vector2 p_b) => p_a.Equals(p_b);

        public static bool operator !=(Vector2 p_a, Vector2 p_b) => !p_a.Equals(p_b);

        public static implicit operator Vector3(Vector2 p_v) => new Vector3(p_v.x, p_v.y, 0f);

        public static implicit operator Vector2(Vector3 p_v) => new Vector2(p_v.x, p_v.y);

        public bool Equals(Vector2 p_other) => x == p_other.x && y == p_other.y;

        public override bool Equals(object p_other) => p_other is Vector2 other && Equals(other);

        public override int GetHashCode() => HashCode.Combine(x, y);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }
}
