using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// The element list shared by the project, scene and object containers. Elements are
    /// initialized together by InitializeElements; an element added after that is initialized as
    /// it is added.
    /// </summary>
    public abstract class ElementsContainer : IContainer
    {
        private readonly List<object> _elements = new List<object>();
        private bool _initialized;

        public T GetElement<T>(bool p_required = false) where T : class
        {
            foreach (object element in _elements)
            {
                if (element is T found)
                    return found;
            }

            if (p_required)
                Debug.LogError($"Element of type \"{typeof(T).Name}\" not found in {GetType().Name}!");
            return null;
        }

        public void AddElement(object p_element)
        {
            _elements.Add(p_element);

            if (_initialized && p_element is IInitializeElement initializable)
                initializable.InitializeElement();
        }

        /// <summary>
        /// Calls InitializeElement on every element, in the order they were added.
        /// </summary>
        public void InitializeElements()
        {
            _initialized = true;

            foreach (object element in _elements.ToArray())
            {
                if (element is IInitializeElement initializable)
                    initializable.InitializeElement();
            }
        }

        /// <summary>
        /// Calls DisposeElement on every element, then forgets them all.
        /// </summary>
        public virtual void DisposeElements()
        {
            foreach (object element in _elements.ToArray())
            {
                if (element is IDisposeElement disposable)
                    disposable.DisposeElement();
            }

            _elements.Clear();
            _initialized = false;
        }
    }
}
