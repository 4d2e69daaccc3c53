using System;
using System.Collections.Generic;
using Cinemachine;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using UnityEngine;
using UnityEngine.Localization;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    /// <summary>
    /// The expedition table's GameObjects as the raids scene holds them, built in code: a loot
    /// chest, the table camera (off), per sector a map and a group of expedition pawns, each with
    /// the route (0,0,0) - (0,0,4) - (3,0,4), the boats group at (-5,0,0) and a boat pawn prefab.
    /// Fields are set while the table is inactive, so the pawns wake up with them. Without a
    /// building the table is installed at once; in a building it is a functional object that
    /// waits inactive until the construction builds it.
    /// </summary>
    internal class ExpeditionTableScene
    {
        public GameObject Table { get; } = new GameObject("Expedition Table");
        public GameObject Camera { get; }
        public Transform Boats { get; }
        public IInventoryObjectManager Chest { get; }
        public Dictionary<string, (GameObject Map, GameObject Pawns)> Sectors { get; } = new();
        public ExpeditionTableObjectManager Manager =>
            (ExpeditionTableObjectManager)Table.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<IExpeditionTableObjectManager>();

        public ExpeditionTableScene(RaidsScene p_scene, Transform p_building = null)
        {
            ObjectInstaller chest = AddInstaller(new GameObject("Loot Chest"), c => new InventoryObjectManager(c));
            chest.Install(p_scene.Scene);
            Chest = chest.ObjectContainer.GetElement<IInventoryObjectManager>();

            Table.SetActive(false);
            Camera = Child("Table Camera", Table.transform);
            Camera.AddComponent<CinemachineVirtualCamera>();
            Camera.SetActive(false);
            Boats = Child("Boats", Table.transform).transform;
            Boats.position = new Vector3(-5, 0, 0);

            var references = new List<ExpeditionTableSectorReference>();
            foreach (SectorController sector in p_scene.Raids.Sectors)
            {
                (GameObject Map, GameObject Pawns) sectorObjects = (Child("Map", Table.transform), Child("Pawns", Table.transform));
                foreach (ExpeditionController expedition in sector.Expeditions)
                {
                    var pawn = Child(expedition.Definition.name, sectorObjects.Pawns.transform).AddComponent<ExpeditionTablePawn>();
                    var route = pawn.gameObject.AddComponent<LineRenderer>();
                    route.positionCount = 3;
                    route.SetPositions(new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(3, 0, 4) });
                    SetField(pawn, "_expeditionDefinition", expedition.Definition);
                    SetField(pawn, "_lineRenderer", route);
                }
                var reference = new ExpeditionTableSectorReference();
                SetField(reference, "_sector", sector.Definition);
                SetField(reference, "_pawnsGroup", sectorObjects.Pawns.transform);
                SetField(reference, "_mapTransform", sectorObjects.Map.transform);
                references.Add(reference);
                Sectors[sector.Definition.name] = sectorObjects;
            }

            var prefab = new GameObject("Boat Pawn", typeof(ExpeditionTableBoatPawn), typeof(BoxCollider));
            prefab.GetComponent<BoxCollider>().size = new Vector3(1, 1, 2);
            SetField(prefab.GetComponent<ExpeditionTableBoatPawn>(), "_type", PawnType.Boat);

            var data = new ExpeditionTableObjectData();
            SetField(data, "_name", new LocalizedString("Raids", "expedition_table"));
            SetField(data, "_lootChestInstaller", chest);
            SetField(data, "_virtualCamera", Camera.GetComponent<CinemachineVirtualCamera>());
            SetField(data, "_sectorsReferences", references.ToArray());
            SetField(data, "_boatPawnsGroup", Boats);
            SetField(data, "_boatPawnPrefab", prefab);
            SetField(data, "_startRaid", new AK.Wwise.Event("Raid_Start"));
            SetField(data, "_failRaid", new AK.Wwise.Event("Raid_Fail"));
            SetField(data, "_winRaid", new AK.Wwise.Event("Raid_Win"));
            SetField(Table.AddComponent<ExpeditionTableObjectInstaller>(), "_data", data);
            ObjectInstaller installer = Table.AddComponent<ObjectInstaller>();

            if (p_building != null)
            {
                Table.AddComponent<FunctionalObject>();
                Table.transform.SetParent(p_building);
                return;
            }
            Table.SetActive(true);
            installer.Install(p_scene.Scene);
        }

        public static GameObject Child(string p_name, Transform p_parent)
        {
            var child = new GameObject(p_name);
            child.transform.SetParent(p_parent);
            return child;
        }

        /// <summary>
        /// An ObjectInstaller with an installer component that creates the object's managers.
        /// </summary>
        public static ObjectInstaller AddInstaller(GameObject p_object, Action<IObjectContainer> p_createManagers)
        {
            p_object.AddComponent<ManagersInstaller>().Create = p_createManagers;
            return p_object.AddComponent<ObjectInstaller>();
        }

        private class ManagersInstaller : ObjectContainerInstaller
        {
            public Action<IObjectContainer> Create;

            public override void Install() => Create(Container);
        }
    }
}
