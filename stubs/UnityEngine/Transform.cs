// Stand-in for the Unity engine's Transform: the position, rotation and scale of a GameObject
// relative to its parent, and the parent/children hierarchy. World values go through the parent
// chain (position = parent.TransformPoint(localPosition)).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] private Vector3 _localPosition = Vector3.zero;
        [SerializeField] private Quaternion _localRotation = Quaternion.identity;
        [SerializeField] private Vector3 _localScale = Vector3.one;

        private Transform _parent;
        private List<Transform> _children = new List<Transform>();

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public int childCount => _children.Count;

        public Vector3 localPosition
        {
            get => _localPosition;
            set => _localPosition = value;
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set => _localRotation = value;
        }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Transform GetChild(int p_index) => _children[p_index];

        public void SetParent(Transform p_parent) => SetParent(p_parent, true);

        /// <summary>
        /// With p_worldPositionStays the world position and rotation are kept (the local scale is
        /// kept as it is); otherwise the local values are.
        /// </summary>
        public void SetParent(Transform p_parent, bool p_worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            bool wasActive = gameObject.activeInHierarchy;

            SetParentSilently(p_parent);
            if (p_worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }

            bool isActive = gameObject.activeInHierarchy;
            if (wasActive != isActive)
                gameObject.PropagateActive(isActive);
        }

        internal void SetParentSilently(Transform p_parent)
        {
            _parent?._children.Remove(this);
            _parent = p_parent;
            p_parent?._children.Add(this);
        }

        /// <summary>
        /// Moves this transform to p_index among its siblings; a root object has no siblings here.
        /// </summary>
        public void SetSiblingIndex(int p_index)
        {
            if (_parent == null)
                return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(p_index, 0, _parent._children.Count), this);
        }

        public void SetPositionAndRotation(Vector3 p_position, Quaternion p_rotation)
        {
            position = p_position;
            rotation = p_rotation;
        }

        /// <summary>
        /// From this transform's local space to world space: scale, rotate, translate, then the
        /// parent's.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p_point)
        {
            Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, p_point);
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 p_point)
        {
            Vector3 inParent = _parent == null ? p_point : _parent.InverseTransformPoint(p_point);
            Vector3 unrotated = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
            return new Vector3(unrotated.x / _localScale.x, unrotated.y / _localScale.y, unrotated.z / _localScale.z);
        }

        /// <summary>
        /// Hands placement, parent and children over to p_other, which replaces this transform
        /// (a RectTransform added to a GameObject).
        /// </summary>
        internal void MoveHierarchyTo(Transform p_other)
        {
            p_other._localPosition = _localPosition;
            p_other._localRotation = _localRotation;
            p_other._localScale = _localScale;
            p_other._parent = _parent;
            if (_parent != null)
                _parent._children[_parent._children.IndexOf(this)] = p_other;
            p_other._children = _children;
            foreach (Transform child in _children) child._parent = p_other;
            _children = new List<Transform>();
            _parent = null;
        }
    }
}
