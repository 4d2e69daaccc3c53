// Stand-in for the Unity engine's Vector2Int: a pair of integers (here used as ranges x..y).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector2Int
    {
        public int x;
        public int y;

        public Vector2Int(int p_x, int p_y)
        {
            x = p_x;
            y = p_y;
        }

        public override string ToString() => $"({x}, {y})";
    }
}
