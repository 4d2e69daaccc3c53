/*
 * Checks recruiting. The dialogue's Lua functions open once the Barracks is built and recruit the
 * settler being talked to. A warrior and a workplace take a settler away from each other, and a
 * config flag makes every settler a warrior at startup.
 */
using System.Linq;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Logic;
using PixelCrushers.DialogueSystem;
using Xunit;

namespace ElleLia.VF.Raids.Tests
{
    public class RecruitTests
    {
        [Fact]
        public void RecruitingOpensWithTheBarracksAndTheDialogueRecruitsTheSettlerTalkedTo()
        {
            var scene = new RaidsScene(RaidsScene.FindAssets());
            // Talking first picks the settler that the Lua functions act on.
            scene.Talk(scene.Settlers[1]);

            Assert.False(Lua.Run("return canBeRecruited()").AsBool);
            scene.Build("Barracks");
            Assert.True(Lua.Run("return canBeRecruited()").AsBool);
            Assert.False(Lua.Run("return isWarriorRecruited()").AsBool);

            Lua.Run("recruitWarrior()");
            // recruitWarrior runs twice, yet only one warrior results, so recruiting the same
            // settler again adds nothing.
            Lua.Run("recruitWarrior()");

            Assert.True(Lua.Run("return isWarriorRecruited()").AsBool);
            WarriorController warrior = Assert.Single(scene.Raids.Warriors);
            Assert.Same(scene.Settlers[1], warrior.Settler);
            // A new warrior starts at Rank_Recruit.
            Assert.Equal("Rank_Recruit", warrior.Rank.name);
        }

        [Fact]
        public void WarriorsAndWorkplacesExcludeEachOther()
        {
            var scene = new RaidsScene(RaidsScene.FindAssets());
            var workplace = new WorkplaceObjectManager(scene.CreateObject("Farm"));
            WorkplaceAiManager worker = scene.Settlers[0].Container.GetElement<WorkplaceAiManager>();
            workplace.SettlersController.AddSettler(worker);

            // Recruiting takes the settler out of the workplace.
            ((RaidsSceneManager)scene.Raids).AddWarrior(scene.Settlers[0]);
            Assert.Null(worker.Workplace);

            // A drafted warrior cannot be hired; once free, taking a workplace ends the warrior.
            scene.Raids.Warriors[0].Drafted = true;
            // The refused add leaves the warrior in place.
            Assert.False(workplace.SettlersController.AddSettler(worker));
            Assert.Single(scene.Raids.Warriors);

            scene.Raids.Warriors[0].Drafted = false;
            Assert.True(workplace.SettlersController.AddSettler(worker));
            // Joining the workplace removes the settler from the warriors.
            Assert.Empty(scene.Raids.Warriors);
        }

        [Fact]
        public void RecruitAllAtStartupMakesEverySettlerAWarriorAfterTheFirstFrame()
        {
            // The callback switches on the startup flag in the config asset through
            // Inspector.SetField.
            var scene = new RaidsScene(RaidsScene.FindAssets(), 3,
                assets => Inspector.SetField(assets.Get<RaidsSceneConfigSO>("Raids_Scene_Config"), "_recruitAllSettlersAtStartup", true));

            // Sorting by name makes the check ignore warrior order; it matches only if
            // scene.Settlers is itself in name order.
            Assert.Equal(scene.Settlers, scene.Raids.Warriors.Select(warrior => warrior.Settler).OrderBy(settler => settler.BaseInfo.Name));
        }
    }
}
