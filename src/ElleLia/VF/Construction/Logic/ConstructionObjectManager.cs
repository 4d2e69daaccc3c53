using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>
    /// The construction of a building, living in the building's object container. It starts under
    /// construction; the scene's ConstructionSceneManager.Build finishes it, which builds its
    /// functional objects. Built upgrades are kept and handed to the upgrade listeners.
    /// </summary>
    public class ConstructionObjectManager : LogicManager<IObjectContainer>, IConstruction
    {
        private readonly List<UpgradeDefinitionSO> _builtUpgrades = new List<UpgradeDefinitionSO>();
        private readonly List<Action<UpgradeDefinitionSO>> _upgradeListeners = new List<Action<UpgradeDefinitionSO>>();

        public ConstructionBlueprintSO Blueprint { get; }
        public IReadOnlyList<UpgradeDefinitionSO> BuiltUpgrades => _builtUpgrades;
        public ConstructionState State { get; private set; } = ConstructionState.UNDER_CONSTRUCTION;

        public event Action<FunctionalObject, ObjectInstaller> OnFunctionalObjectBuilt;

        public ConstructionObjectManager(IObjectContainer p_container, ConstructionBlueprintSO p_blueprint) : base(p_container)
        {
            Blueprint = p_blueprint;
        }

        /// <summary>
        /// A listener added after upgrades of its type were built is called with those at once,
        /// so it sees every built upgrade whenever it subscribes.
        /// </summary>
        public void AddBuiltUpgradeListener<T>(Action<T> p_listener) where T : UpgradeDefinitionSO
        {
            Action<UpgradeDefinitionSO> listener = p_upgrade =>
            {
                if (p_upgrade is T upgrade)
                {
                    p_listener(upgrade);
                }
            };

            _upgradeListeners.Add(listener);

            foreach (UpgradeDefinitionSO upgrade in _builtUpgrades)
            {
                listener(upgrade);
            }
        }

        /// <summary>
        /// Builds the upgrade: keeps it and calls the listeners of its type.
        /// </summary>
        public void BuildUpgrade(UpgradeDefinitionSO p_upgrade)
        {
            _builtUpgrades.Add(p_upgrade);

            foreach (Action<UpgradeDefinitionSO> listener in _upgradeListeners)
            {
                listener(p_upgrade);
            }
        }

        /// <summary>
        /// Sets the construction BUILDED, then builds each functional object in the building's
        /// hierarchy, in hierarchy order: a functional object waits inactive until then, and
        /// building it shows it and installs the ObjectInstaller on its object into the scene.
        /// </summary>
        internal void SetBuilt()
        {
            State = ConstructionState.BUILDED;

            foreach (FunctionalObject functionalObject in Container.GameObject.GetComponentsInChildren<FunctionalObject>(true))
            {
                ObjectInstaller installer = functionalObject.GetComponent<ObjectInstaller>();

                functionalObject.gameObject.SetActive(true);
                installer.Install(Container.Scene);

                OnFunctionalObjectBuilt?.Invoke(functionalObject, installer);
            }
        }
    }
}
