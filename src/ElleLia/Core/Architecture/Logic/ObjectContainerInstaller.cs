using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// A component of a scene object that installs its managers into the object's container.
    /// </summary>
    public abstract class ObjectContainerInstaller : MonoBehaviour
    {
        public IObjectContainer Container { get; private set; }

        /// <summary>
        /// Called by the object's ObjectInstaller with its container.
        /// </summary>
        public void Install(IObjectContainer p_container)
        {
            Container = p_container;
            Install();
        }

        public abstract void Install();
    }
}
