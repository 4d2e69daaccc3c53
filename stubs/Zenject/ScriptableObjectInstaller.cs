// Stand-in for Zenject's ScriptableObjectInstaller: an asset that adds bindings to a container.
using UnityEngine;

namespace Zenject
{
    public abstract class ScriptableObjectInstaller : ScriptableObject
    {
        protected DiContainer Container { get; private set; }

        public abstract void InstallBindings();

        /// <summary>
        /// The host's part (Zenject's scene context in the engine): installs this installer's
        /// bindings into p_container, then builds its NonLazy bindings.
        /// </summary>
        public void InstallInto(DiContainer p_container)
        {
            Container = p_container;
            InstallBindings();
            p_container.ResolveRoots();
        }
    }
}
