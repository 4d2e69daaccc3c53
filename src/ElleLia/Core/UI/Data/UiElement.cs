using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ElleLia.Core.UI.Data
{
    /// <summary>
    /// A piece of UI: its transform, named references to objects inside it, and elements made at
    /// runtime from a template under the transform.
    /// </summary>
    [Serializable]
    public class UiElement
    {
        [SerializeField] private Transform _transform;
        [SerializeField] private UiElementReference[] _references;
        [SerializeField] private GameObject _runtimeElementTemplate;

        private readonly List<GameObject> _runtimeElements = new List<GameObject>();

        public Transform Transform => _transform;
        public IReadOnlyList<GameObject> RuntimeElements => _runtimeElements;

        /// <summary>
        /// The component T on the element's own object.
        /// </summary>
        public T GetReference<T>()
        {
            return _transform.GetComponent<T>();
        }

        /// <summary>
        /// The component T on the object referenced under the name, or null when no reference has
        /// that name.
        /// </summary>
        public T GetReference<T>(string p_name)
        {
            foreach (UiElementReference reference in _references)
            {
                if (reference.Name == p_name)
                    return reference.Target.GetComponent<T>();
            }
            return default;
        }

        /// <summary>
        /// Instantiates the template under the element's transform and keeps it as a runtime
        /// element.
        /// </summary>
        public GameObject AddRuntimeElement()
        {
            GameObject element = Object.Instantiate(_runtimeElementTemplate, _transform);
            _runtimeElements.Add(element);
            return element;
        }

        public void DestroyAllRuntimeElements()
        {
            foreach (GameObject element in _runtimeElements)
            {
                Object.Destroy(element);
            }
            _runtimeElements.Clear();
        }
    }

    /// <summary>
    /// An object inside a UI element, found by name.
    /// </summary>
    [Serializable]
    public class UiElementReference
    {
        [SerializeField] private string _name;
        [SerializeField] private GameObject _target;

        public string Name => _name;
        public GameObject Target => _target;
    }
}
