using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Identification.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>
    /// The scene's constructions: finishing one announces it. The built ones are saved in the
    /// register the reference names (slot 0: the blueprint's ElementID, slot 1: the built
    /// upgrades' ElementIDs, both by the construction's object guid). Loading builds each one
    /// again through Build, so it is announced as when it was finished: the object the host
    /// placed under that guid, or else a new object with a construction of the blueprint; then
    /// its upgrades are built again, so their listeners get them as when they were built.
    /// </summary>
    public class ConstructionSceneManager : SavedSceneManager, IConstructionSceneManager
    {
        private readonly List<ConstructionObjectManager> _builtConstructions = new List<ConstructionObjectManager>();

        public event Action<IConstruction> OnConstructionBuilt;

        public ConstructionSceneManager(ISceneContainer p_container, SaveContainerElementRefSO p_saveReference) : base(p_container, p_saveReference)
        {
        }

        /// <summary>
        /// Finishes the construction: sets it BUILDED, then raises OnConstructionBuilt.
        /// </summary>
        public void Build(ConstructionObjectManager p_construction)
        {
            p_construction.SetBuilt();
            _builtConstructions.Add(p_construction);

            OnConstructionBuilt?.Invoke(p_construction);
        }

        protected override void Save(ISaveRegisterController p_register)
        {
            Dictionary<Guid, UintID> builtConstructions = new Dictionary<Guid, UintID>();
            Dictionary<Guid, UintID[]> builtUpgrades = new Dictionary<Guid, UintID[]>();
            foreach (ConstructionObjectManager construction in _builtConstructions)
            {
                builtConstructions[construction.Container.Guid] = construction.Blueprint.ElementID;
                builtUpgrades[construction.Container.Guid] = construction.BuiltUpgrades.Select(x => x.ElementID).ToArray();
            }

            p_register.SetValue(0u, builtConstructions, true);
            p_register.SetValue(1u, builtUpgrades, true);
        }

        protected override void Load(ILoadRegisterController p_register)
        {
            Dictionary<Guid, UintID[]> builtUpgrades = p_register.GetValue<Dictionary<Guid, UintID[]>>(1u, true);
            foreach ((Guid guid, UintID blueprintID) in p_register.GetValue<Dictionary<Guid, UintID>>(0u, true))
            {
                IObjectContainer building = Container.GetElement<GuidSceneManager>(true).ResolveGuid(guid);
                if (building == null)
                {
                    ConstructionBlueprintSO blueprint = Container.Project.Databases.GetDatabaseElement<ConstructionBlueprintSO>(blueprintID, true);
                    ObjectContainer newBuilding = new ObjectContainer(Container, new GameObject(blueprint.name), guid);
                    new ConstructionObjectManager(newBuilding, blueprint);
                    newBuilding.InitializeElements();
                    building = newBuilding;
                }

                ConstructionObjectManager construction = building.GetElement<ConstructionObjectManager>(true);
                Build(construction);
                foreach (UintID upgradeID in builtUpgrades[guid])
                {
                    construction.BuildUpgrade(Container.Project.Databases.GetDatabaseElement<UpgradeDefinitionSO>(upgradeID, true));
                }
            }
        }
    }
}
