using System;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Gives a scene object its container: creates it, lets every ObjectContainerInstaller on the
    /// object install its managers, then initializes them.
    /// </summary>
    public class ObjectInstaller : MonoBehaviour
    {
        /// <summary>
        /// Keeps the object's guid stable between sessions so saves can refer to it; left empty, a
        /// new guid is made at install.
        /// </summary>
        [SerializeField] private string _guid;

        private ObjectContainer _objectContainer;

        public IObjectContainer ObjectContainer => _objectContainer;

        public void Install(ISceneContainer p_scene)
        {
            Guid guid = string.IsNullOrEmpty(_guid) ? Guid.NewGuid() : Guid.Parse(_guid);
            _objectContainer = new ObjectContainer(p_scene, gameObject, guid);

            foreach (ObjectContainerInstaller installer in GetComponents<ObjectContainerInstaller>())
            {
                installer.Install(_objectContainer);
            }

            _objectContainer.InitializeElements();
        }

        private void OnDestroy()
        {
            _objectContainer?.DisposeElements();
        }
    }
}
