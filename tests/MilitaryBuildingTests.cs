/*
 * Follows the military building from unbuilt to built and then through a save. The plate and table
 * appear only after construction, and the plate's interaction hands over to the building. Built
 * upgrades add silver and experience only to expeditions started while a player is at the table.
 * Random.InitState is seeded before both starts so they draw the same rewards and only the table
 * bonus differs. A save and load then checks that the experience bonus still applies.
 */
using System.Linq;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;
using Xunit;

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

            // The table and the plate wait for the construction; the plate's interaction reaches
            // the building and ends.
            MilitaryBuilding building = scene.MilitaryBuilding;
            // Both stay hidden until the building is built.
            Assert.False(building.Plate.activeSelf || building.Table.activeSelf);
            ExpeditionDefintionSO camp = scene.Assets.Get<ExpeditionDefintionSO>("Fishing_Camp");
            var parameters = new ExpeditionCreationParameters { Warriors = raids.Warriors.ToArray() };
            // While unbuilt the building has no table yet, and expeditions still start.
            Assert.True(raids.StartExpedition(camp, parameters));
            // The run is stopped so the same expedition can be started again later in the test.
            raids.StopExpedition(camp);
            // This upgrade is built before the building itself, yet its +25 % experience still
            // shows in the asserts below.
            building.Construction.BuildUpgrade(scene.Assets.Get<ExpeditionExperienceUpgradeDefinitionSO>("Upgrade_Expedition_Experience"));
            scene.Build("Military_Building");
            building.Construction.BuildUpgrade(scene.Assets.Get<ExpeditionSilverUpgradeDefinitionSO>("Upgrade_Expedition_Silver"));

            Assert.True(building.Plate.activeSelf && building.Table.activeSelf);
            Assert.True(player.StartInteraction(building.PlateManager, new RaycastHit()));
            // The plate's interaction refers to the building manager and does not remain as the
            // player's current interaction.
            Assert.True(building.PlateManager.Building is MilitaryBuildingManager && player.CurrentInteraction == null);
            // A handler returning false makes the plate refuse the next interaction.
            building.PlateManager.OnCanInteract += () => false;
            Assert.False(player.StartInteraction(building.PlateManager, new RaycastHit()));

            // The same draw started away from the table and at it: silver +10 %, experience +25 %.
            int Silver() => raids.GetExpeditionController(camp).Reward.Single(x => x.Item1.name == "Item_Silver").Item2;
            // Seed 5 before each start gives the same reward draw, so the two silver amounts
            // differ only by the table bonus.
            Random.InitState(5);
            raids.StartExpedition(camp, parameters);
            int silver = Silver();
            raids.StopExpedition(camp);

            player.StartInteraction(building.Manager, new RaycastHit());
            Random.InitState(5);
            raids.StartExpedition(camp, parameters);
            // The bonus is fixed when the run starts, so ending the interaction before the check
            // does not remove it.
            building.Manager.FinishInteraction();
            // For example, a draw of 20 silver becomes RoundToInt(22.0) = 22.
            Assert.Equal(Mathf.RoundToInt(silver * 1.1f), Silver());
            scene.PassMinutes(120);
            // The camp's 30 experience times 1.25 gives 37.5.
            Assert.Equal(30 * 1.25f, raids.Warriors[0].Experience);

            // A loaded game builds the upgrades again: experience +25 % at the table.
            scene = QuestNodeTests.SaveAndLoad(scene);
            raids = (RaidsSceneManager)scene.Raids;
            scene.Get<InteractionPlayerManager>().StartInteraction(scene.MilitaryBuilding.Manager, new RaycastHit());
            raids.StartExpedition(scene.Assets.Get<ExpeditionDefintionSO>("Coastal_Village"), new ExpeditionCreationParameters { Warriors = raids.Warriors.ToArray() });
            scene.PassMinutes(240);
            // The village's 60 experience adds to the earlier 30: 37.5 + 75 = (30 + 60) * 1.25 =
            // 112.5.
            Assert.Equal((30 + 60) * 1.25f, raids.Warriors[0].Experience);
        }
    }
}
