// Stand-in for the Unity engine's BoxCollider: a box shape (no physics runs here).
namespace UnityEngine
{
    public class BoxCollider : Component
    {
        [SerializeField] private Vector3 _size = Vector3.one;

        public Vector3 size
        {
            get => _size;
            set => _size = value;
        }
    }
}
