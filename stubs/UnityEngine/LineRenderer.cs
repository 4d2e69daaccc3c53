// Stand-in for the Unity engine's LineRenderer: the points of a line (nothing is drawn).
using System;

namespace UnityEngine
{
    public class LineRenderer : Component
    {
        [SerializeField] private Vector3[] _positions = new Vector3[0];

        /// <summary>
        /// Setting it keeps the first points and adds zero points at the end.
        /// </summary>
        public int positionCount
        {
            get => _positions.Length;
            set => Array.Resize(ref _positions, value);
        }

        public Vector3 GetPosition(int p_index) => _positions[p_index];

        /// <summary>
        /// Sets the first positionCount points, as the engine does; set positionCount first.
        /// </summary>
        public void SetPositions(Vector3[] p_positions) => Array.Copy(p_positions, _positions, Math.Min(p_positions.Length, _positions.Length));
    }
}
