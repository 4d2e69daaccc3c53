using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Settlement.Logic;
using Xunit;

namespace ElleLia.VF.Raids.Tests
{
    public class LogicNodeTests
    {
        private readonly RaidsScene _scene = new RaidsScene(RaidsScene.FindAssets());

        private void Execute(string p_node) => _scene.Assets.Get<LogicNode>(p_node).Execute(_scene.Player);

        [Fact]
        public void SkidbladnirTakesTheBoundArtifactAndGivesBoatsModifiersAndItsSector()
        {
            var scheme = _scene.Assets.Get<ItemSchemeSO>("Item_Skidbladnir");
            var inventory = _scene.Player.GetElement<IInventoryObjectManager>();
            Item artifact = scheme.CreateEntityInstance(_scene.Scene);
            artifact.Bounded = true;
            inventory.Add(artifact);
            var sector = _scene.Raids.GetSectorController(_scene.Assets.Get<ExpeditionSectorSO>("Far_Isles"));
            Assert.True(sector.IsLocked);

            Execute("Logic_Skidbladnir_Effects");

            Assert.Equal(0, inventory.GetItemAmount(scheme));
            Assert.Equal(2, _scene.Raids.BoatsController.MaxBoats);
            Assert.Equal(1.2f, _scene.Raids.GetPowerPointsModifier(), 3);
            Assert.Equal(1.2f, _scene.Raids.GetDefencePointsModifier(), 3);
            Assert.Equal(0.8f, _scene.Raids.GetExpeditionTimeModifier(), 3);
            Assert.False(sector.IsLocked);
        }

        [Fact]
        public void ToggleTurnsTheProtectionModifierOffAndOn()
        {
            QuestNodeTests.Recruit(_scene, 0, 1);
            var happiness = _scene.Get<HappinessSceneManager>();
            int protection = happiness.Happiness;
            Assert.True(protection > 0);

            Execute("Logic_Raids_Happiness_Off");
            _scene.PassMinutes(60);
            Assert.Equal(0, happiness.Happiness);

            Execute("Logic_Raids_Happiness_On");
            _scene.PassMinutes(60);
            Assert.Equal(protection, happiness.Happiness);
        }
    }
}
