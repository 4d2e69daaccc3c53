using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// Base of building managers: holds the building's config and its construction, and passes
    /// on each functional object the construction builds.
    /// </summary>
    public abstract class BuildingObjectManager<TConfig> : LogicManager<IObjectContainer>, ILogicManager<IObjectContainer>
    {
        protected TConfig Config { get; }

        /// <summary>
        /// The construction in the building's container, set in InitializeElement.
        /// </summary>
        protected IConstruction Construction { get; private set; }

        protected BuildingObjectManager(IObjectContainer p_container, TConfig p_config) : base(p_container)
        {
            Config = p_config;
        }

        public virtual void InitializeElement()
        {
            Construction = Container.GetElement<IConstruction>(true);
            Construction.OnFunctionalObjectBuilt += FunctionalObjectBuilt;
        }

        public virtual void DisposeElement()
        {
            Construction.OnFunctionalObjectBuilt -= FunctionalObjectBuilt;
        }

        protected abstract void FunctionalObjectBuilt(FunctionalObject p_fo, ObjectInstaller p_objInstaller);
    }
}
