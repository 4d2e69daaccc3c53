/*
 * Builds the Military_Building's objects in code and installs them into the raids scene. The loot
 * chest is installed on its own first. The building then gets its construction and military
 * installers, and two inactive functional children, the table and the plate. For each sector of
 * the raids manager, the table gets a map and a pawns group with one pawn per expedition. These
 * are gathered into sector references and passed to the table's object data, together with the
 * chest's installer, the camera, the boats group and a boat pawn prefab. The manager properties
 * look their elements up in the installers' object containers once the constructor has run.
 */
using System.Collections.Generic;
using Cinemachine;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using UnityEngine.Localization;
using static ElleLia.VF.Raids.Example.Inspector;

namespace ElleLia.VF.Raids.Example
{
    /// <summary>
    /// The Military_Building's GameObjects as the raids scene holds them, built in code: the
    /// building site with its construction and manager, the loot chest, and the building's
    /// functional objects, which wait inactive until the construction is built: the expedition
    /// table and the building plate. The table holds its camera (off), the settlement pawn, per
    /// sector a map and a group of expedition pawns, each with the route (0,0,0) - (0,0,4) -
    /// (3,0,4), the boats group at (-5,0,0) and a boat pawn prefab.
    /// </summary>
    public class MilitaryBuilding
    {
        public GameObject Building { get; } = new GameObject("Military_Building");
        public GameObject Table { get; } = new GameObject("Expedition Table");
        public GameObject Plate { get; } = new GameObject("Building Plate");
        public GameObject Camera { get; }
        public Transform Boats { get; }
        public IInventoryObjectManager Chest { get; }
        /// <summary>
        /// Keyed by each sector definition's asset name; each value holds that sector's map and
        /// pawns objects.
        /// </summary>
        public Dictionary<string, (GameObject Map, GameObject Pawns)> Sectors { get; } = new Dictionary<string, (GameObject Map, GameObject Pawns)>();

        public ConstructionObjectManager Construction => Building.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<ConstructionObjectManager>();
        /// <summary>
        /// The element is fetched through its interface and cast to the concrete manager, so the
        /// cast throws if another implementation is registered.
        /// </summary>
        internal ExpeditionTableObjectManager Manager => (ExpeditionTableObjectManager)Table.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<IExpeditionTableObjectManager>();
        public BuildingPlateObjectManager PlateManager => Plate.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<BuildingPlateObjectManager>();

        public MilitaryBuilding(RaidsScene p_scene)
        {
            var chest = new GameObject("Loot Chest", typeof(InventoryObjectInstaller));
            // The chest is installed before its element is read on the next line, and before its
            // installer is handed to the table data.
            Installer(chest).Install(p_scene.Scene);
            Chest = chest.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<IInventoryObjectManager>();

            Set(Building.AddComponent<ConstructionObjectInstaller>(), "_blueprint", p_scene.Assets.Get<ConstructionBlueprintSO>("Military_Building"));
            Set(Building.AddComponent<MilitaryBuildingInstaller>(), "_config", p_scene.Assets.Get<MilitaryObjectConfigSO>("Military_Object_Config"));
            foreach (GameObject functionalObject in new[] { Table, Plate })
            {
                functionalObject.transform.SetParent(Building.transform);
                // Deactivated before the installers are added further down, so Unity defers the
                // Awake of components added here until the object is activated.
                functionalObject.SetActive(false);
                functionalObject.AddComponent<FunctionalObject>();
            }

            Camera = Child("Table Camera", Table.transform);
            Camera.AddComponent<CinemachineVirtualCamera>();
            Camera.SetActive(false);
            // Its name "Settlement" is the name that ExpeditionTablePanel.Click matches when it
            // clicks the settlement pawn.
            Set(Child("Settlement", Table.transform).AddComponent<ExpeditionTablePawn>(), "_type", PawnType.Settlement);
            Boats = Child("Boats", Table.transform).transform;
            // Transform.position is in world space; the table sits at the origin, so the group's
            // local and world positions agree.
            Boats.position = new Vector3(-5, 0, 0);

            var references = new List<ExpeditionTableSectorReference>();
            foreach (SectorController sector in p_scene.Raids.Sectors)
            {
                (GameObject Map, GameObject Pawns) sectorObjects = (Child("Map", Table.transform), Child("Pawns", Table.transform));
                foreach (ExpeditionController expedition in sector.Expeditions)
                {
                    // Named after the expedition definition's asset name, which
                    // ExpeditionTablePanel.Click matches with First.
                    var pawn = Child(expedition.Definition.name, sectorObjects.Pawns.transform).AddComponent<ExpeditionTablePawn>();
                    var route = Child("Route", pawn.transform).AddComponent<LineRenderer>();
                    route.positionCount = 3;
                    // Three points give two straight legs, 4 units along z and then 3 along x.
                    route.SetPositions(new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(3, 0, 4) });
                    Set(pawn, "_expeditionDefinition", expedition.Definition, "_lineRenderer", route);
                }
                references.Add(Set(new ExpeditionTableSectorReference(), "_sector", sector.Definition,
                    "_pawnsGroup", sectorObjects.Pawns.transform, "_mapTransform", sectorObjects.Map.transform));
                // A second sector with the same definition name would replace this entry, while
                // references keeps both.
                Sectors[sector.Definition.name] = sectorObjects;
            }

            // The prefab is a live root object left active in the scene; its box collider is 1 by
            // 1 by 2.
            var prefab = new GameObject("Boat Pawn", typeof(ExpeditionTableBoatPawn), typeof(BoxCollider));
            prefab.GetComponent<BoxCollider>().size = new Vector3(1, 1, 2);
            Set(prefab.GetComponent<ExpeditionTableBoatPawn>(), "_type", PawnType.Boat);

            var data = Set(new ExpeditionTableObjectData(), "_name", new LocalizedString("Raids", "expedition_table"),
                "_lootChestInstaller", chest.GetComponent<ObjectInstaller>(), "_virtualCamera", Camera.GetComponent<CinemachineVirtualCamera>(),
                "_sectorsReferences", references.ToArray(), "_boatPawnsGroup", Boats, "_boatPawnPrefab", prefab,
                "_startRaid", new AK.Wwise.Event("Raid_Start"), "_failRaid", new AK.Wwise.Event("Raid_Fail"), "_winRaid", new AK.Wwise.Event("Raid_Win"));
            Set(Table.AddComponent<ExpeditionTableObjectInstaller>(), "_data", data);
            Plate.AddComponent<BuildingPlateObjectInstaller>();
            // The table and plate get installers with guids, but unlike the chest and building no
            // Install call is made on them here.
            Installer(Table);
            Installer(Plate);
            // The building is installed last, after every child and its data are set up.
            Installer(Building).Install(p_scene.Scene);
        }

        /// <summary>
        /// The object's ObjectInstaller, with a guid kept from its name so saves find it.
        /// </summary>
        private static ObjectInstaller Installer(GameObject p_object)
        {
            // The guid depends on the object's name alone, so objects with the same name would
            // share a guid.
            return Set(p_object.AddComponent<ObjectInstaller>(), "_guid", RaidsScene.GuidOf(p_object.name).ToString());
        }
    }
}
