using System;

namespace ElleLia.VF.Construction.Logic
{
    public interface IConstructionSceneManager
    {
        /// <summary>
        /// Raised when a construction in the scene is finished.
        /// </summary>
        event Action<IConstruction> OnConstructionBuilt;
    }
}
