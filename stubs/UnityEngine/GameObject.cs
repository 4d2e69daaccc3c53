// Stand-in for the Unity engine's GameObject: a named object with a Transform and components, active
// or not by itself and through its parents. Components get Awake and OnEnable when they first
// become part of an active hierarchy, OnDisable when it turns inactive.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;
        private Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// Adds the given components at once; a RectTransform among them replaces the Transform.
        /// </summary>
        public GameObject(string p_name, params Type[] p_components)
        {
            name = p_name;
            AddComponentSilently(typeof(Transform));
            foreach (Type type in p_components) AddComponent(type);
        }

        public Transform transform => _transform;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        internal IReadOnlyList<Component> Components => _components;

        public void SetActive(bool p_value)
        {
            if (_activeSelf == p_value)
                return;
            bool parentActive = _transform.parent == null || _transform.parent.gameObject.activeInHierarchy;
            _activeSelf = p_value;
            if (parentActive)
                PropagateActive(p_value);
        }

        internal void SetActiveSelfSilently(bool p_value) => _activeSelf = p_value;

        /// <summary>
        /// Tells the components of this object and of its active children that the hierarchy
        /// turned active or inactive.
        /// </summary>
        internal void PropagateActive(bool p_active)
        {
            foreach (Component component in _components.ToArray())
            {
                (component as MonoBehaviour)?.HierarchyActiveChanged(p_active);
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                GameObject child = _transform.GetChild(i).gameObject;
                if (child._activeSelf)
                    child.PropagateActive(p_active);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type p_type)
        {
            Component component = AddComponentSilently(p_type);
            if (activeInHierarchy)
                (component as MonoBehaviour)?.HierarchyActiveChanged(true);
            return component;
        }

        internal Component AddComponentSilently(Type p_type)
        {
            var component = (Component)Activator.CreateInstance(p_type, true);
            component.Attach(this);
            if (component is Transform transform)
            {
                if (_transform != null)
                {
                    _transform.MoveHierarchyTo(transform);
                    _components.Remove(_transform);
                    _transform.MarkDestroyed();
                }
                _transform = transform;
                _components.Insert(0, transform);
            }
            else
            {
                _components.Add(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T result)
                    return result;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component component in _components)
            {
                if (component is T match)
                    result.Add(match);
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool p_includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(p_includeInactive);
            return found.Length > 0 ? found[0] : default;
        }

        /// <summary>
        /// Components of this object and its descendants, depth first; objects inactive in the
        /// hierarchy are skipped unless p_includeInactive.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool p_includeInactive = false)
        {
            var result = new List<T>();
            Collect(result, p_includeInactive);
            return result.ToArray();
        }

        private void Collect<T>(List<T> p_result, bool p_includeInactive)
        {
            if (!p_includeInactive && !activeInHierarchy)
                return;
            foreach (Component component in _components)
            {
                if (component is T match)
                    p_result.Add(match);
            }
            for (int i = 0; i < _transform.childCount; i++)
            {
                _transform.GetChild(i).gameObject.Collect(p_result, p_includeInactive);
            }
        }

        /// <summary>
        /// Calls the parameterless method p_method on every MonoBehaviour of this object that has it
        /// (the host uses it for engine events such as "OnMouseDown").
        /// </summary>
        public void SendMessage(string p_method)
        {
            foreach (Component component in _components.ToArray())
            {
                if (component is MonoBehaviour)
                    Messages.Send(component, p_method);
            }
        }

        internal void DestroyComponent(Component p_component)
        {
            if (p_component is MonoBehaviour behaviour)
                behaviour.BeforeDestroy(activeInHierarchy);
            _components.Remove(p_component);
            p_component.Detach();
            p_component.MarkDestroyed();
        }

        internal override void DestroyNow()
        {
            if (activeInHierarchy)
                PropagateActive(false);
            _transform.SetParentSilently(null);
            DestroyTree();
        }

        private void DestroyTree()
        {
            for (int i = 0; i < _transform.childCount; i++)
            {
                _transform.GetChild(i).gameObject.DestroyTree();
            }
            foreach (Component component in _components.ToArray())
            {
                if (component is MonoBehaviour behaviour)
                    behaviour.BeforeDestroy(false);
                component.Detach();
                component.MarkDestroyed();
            }
            MarkDestroyed();
        }
    }
}
