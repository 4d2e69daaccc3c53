using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>
    /// The scene's constructions: finishing one announces it.
    /// </summary>
    public class ConstructionSceneManager : LogicManager<ISceneContainer>, IConstructionSceneManager
    {
        public event Action<IConstruction> OnConstructionBuilt;

        public ConstructionSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// Finishes the construction: sets it BUILDED, then raises OnConstructionBuilt.
        /// </summary>
        public void Build(ConstructionObjectManager p_construction)
        {
            p_construction.SetBuilt();

            OnConstructionBuilt?.Invoke(p_construction);
        }
    }
}
