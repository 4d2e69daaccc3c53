// Stand-in for the Unity engine's BoxCollider: a box shape (no physics runs here).
namespace UnityEngine
{
    public class BoxCollider : Component
    {
        [SerializeField] private Vector3 _size = Vector3.one;
        [SerializeField] private Vector3 _center = Vector3.zero;

        public Vector3 size
        {
            get => _size;
            set => _size = value;
        }

        public Vector3 center
        {
            get => _center;
            set => _center = value;
        }
    }
}
