using System.Linq;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class MilitaryBuildingTests
    {
        [Fact]
        public void BuiltUpgradesGiveBonusesOnlyToExpeditionsStartedAtTheTableAndThePlateOpensOnceBuilt()
        {
            var scene = new RaidsScene(RaidsScene.FindAssets());
            var raids = (RaidsSceneManager)scene.Raids;
            raids.AddWarrior(scene.Settlers[0]);
            var player = scene.Get<InteractionPlayerManager>();

            // The building holds its construction and manager; the table and the plate are its
            // functional objects.
            ObjectContainer building = scene.CreateObject("Military Building");
            var construction = new ConstructionObjectManager(building, scene.Assets.Get<ConstructionBlueprintSO>("Military_Building"));
            var installer = building.GameObject.AddComponent<MilitaryBuildingInstaller>();
            SetField(installer, "_config", scene.Assets.Get<MilitaryObjectConfigSO>("Military_Object_Config"));
            installer.Install(building);
            building.InitializeElements();
            var table = new ExpeditionTableScene(scene, building.GameObject.transform);
            GameObject plate = ExpeditionTableScene.Child("Plate", building.GameObject.transform);
            plate.SetActive(false);
            plate.AddComponent<FunctionalObject>();
            ExpeditionTableScene.AddInstaller(plate, c => new BuildingPlateObjectManager(c));
            ExpeditionDefintionSO camp = scene.Assets.Get<ExpeditionDefintionSO>("Fishing_Camp");
            var parameters = new ExpeditionCreationParameters { Warriors = raids.Warriors.ToArray() };
            // While unbuilt the building has no table yet, and expeditions still start.
            Assert.True(raids.StartExpedition(camp, parameters));
            raids.StopExpedition(camp);

            construction.BuildUpgrade(scene.Assets.Get<ExpeditionExperienceUpgradeDefinitionSO>("Upgrade_Expedition_Experience"));
            scene.Get<ConstructionSceneManager>().Build(construction);
            construction.BuildUpgrade(scene.Assets.Get<ExpeditionSilverUpgradeDefinitionSO>("Upgrade_Expedition_Silver"));

            Assert.True(plate.activeSelf && table.Table.activeSelf);
            var plateManager = plate.GetComponent<ObjectInstaller>().ObjectContainer.GetElement<BuildingPlateObjectManager>();
            Assert.True(player.StartInteraction(plateManager, new RaycastHit()));
            player.CurrentInteraction.FinishInteraction();
            plateManager.OnCanInteract += () => false;
            Assert.False(player.StartInteraction(plateManager, new RaycastHit()));

            // The same draw started away from the table and at it: silver +10 %, experience +25 %.
            int Silver() => raids.GetExpeditionController(camp).Reward.Single(x => x.Item1.name == "Item_Silver").Item2;
            Random.InitState(5);
            raids.StartExpedition(camp, parameters);
            int silver = Silver();
            raids.StopExpedition(camp);

            player.StartInteraction(table.Manager, new RaycastHit());
            Random.InitState(5);
            raids.StartExpedition(camp, parameters);
            table.Manager.FinishInteraction();
            Assert.Equal(Mathf.RoundToInt(silver * 1.1f), Silver());
            scene.PassMinutes(120);
            Assert.Equal(30 * 1.25f, raids.Warriors[0].Experience);
        }
    }
}
