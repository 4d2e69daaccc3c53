using System;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>
    /// A construction placed in the scene, found in its building's object container.
    /// </summary>
    public interface IConstruction
    {
        ConstructionBlueprintSO Blueprint { get; }
        ConstructionState State { get; }

        /// <summary>
        /// Raised for each functional object the construction builds, with the installer of the
        /// object's container.
        /// </summary>
        event Action<FunctionalObject, ObjectInstaller> OnFunctionalObjectBuilt;

        /// <summary>
        /// Calls the listener with each upgrade of type T once it is built.
        /// </summary>
        void AddBuiltUpgradeListener<T>(Action<T> p_listener) where T : UpgradeDefinitionSO;
    }
}
