// Stand-in for the Unity engine's Component: a part of a GameObject, sharing its name, Transform
// and component lookups.
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject.name;
            set => _gameObject.name = value;
        }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => _gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>(bool p_includeInactive = false) => _gameObject.GetComponentInChildren<T>(p_includeInactive);

        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false) => _gameObject.GetComponentsInChildren<T>(p_includeInactive);

        internal virtual void Attach(GameObject p_gameObject) => _gameObject = p_gameObject;

        /// <summary>
        /// Called when the component leaves the scene (destroyed); registries drop it here.
        /// </summary>
        internal virtual void Detach()
        {
        }

        internal override void DestroyNow() => _gameObject.DestroyComponent(this);
    }
}
