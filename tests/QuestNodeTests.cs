using System.Linq;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using Xunit;

namespace ElleLia.VF.Raids.Tests
{
    public class QuestNodeTests
    {
        private readonly RaidsScene _scene = new RaidsScene(RaidsScene.FindAssets());

        /// <summary>
        /// The node asset run as the quest system runs an objective: initialized, reset, enabled.
        /// </summary>
        internal static QuestNode Run(RaidsScene p_scene, string p_node)
        {
            var node = p_scene.Assets.Get<QuestNode>(p_node);
            node.Initialize(p_scene.Player);
            node.ResetNode();
            node.Enable(p_scene.Player);
            return node;
        }

        /// <summary>
        /// Starts the expedition with the first warriors and lets its time pass.
        /// </summary>
        internal static bool Send(RaidsScene p_scene, string p_expedition, int p_warriors = 3, bool p_cancel = false)
        {
            var definition = p_scene.Assets.Get<ExpeditionDefintionSO>(p_expedition);
            bool started = p_scene.Raids.StartExpedition(definition, new Logic.ExpeditionCreationParameters { Warriors = p_scene.Raids.Warriors.Take(p_warriors).ToArray() });
            if (p_cancel) p_scene.Raids.CancelExpedition(definition);
            p_scene.PassMinutes((int)definition.Time.TotalMinutes);
            return started;
        }

        internal static void Recruit(RaidsScene p_scene, params int[] p_settlers)
        {
            foreach (int settler in p_settlers) p_scene.Get<Logic.RaidsSceneManager>().AddWarrior(p_scene.Settlers[settler]);
        }

        [Fact]
        public void RecruitWarriorsCompletesAtTheAmountShowsAtMostItAndKeepsItsCount()
        {
            QuestNode node = Run(_scene, "Quest_Recruit_Warriors");
            Recruit(_scene, 0);
            Assert.Equal("Recruit warriors 1/2", node.GetObjectiveText());
            Assert.False(node.IsDone);

            var register = new SaveRegister();
            new SaveRegisterController(register).Fill(node.Save);
            Recruit(_scene, 1, 2);
            Assert.True(node.IsDone);
            Assert.Equal("Recruit warriors 2/2", node.GetObjectiveText());

            var loaded = new RaidsScene(RaidsScene.FindAssets());
            QuestNode loadedNode = Run(loaded, "Quest_Recruit_Warriors");
            new LoadRegisterController(register).Read(loadedNode.Load);
            loadedNode.Disable(loaded.Player);
            Recruit(loaded, 0);
            Assert.Equal("Recruit warriors 1/2", loadedNode.GetObjectiveText());
        }

        [Fact]
        public void StartExpeditionCountsOnlyItsExpeditionGoingIntoRunning()
        {
            QuestNode node = Run(_scene, "Quest_Raid_Coastal_Village");
            Recruit(_scene, 0, 1, 2);

            Assert.True(Send(_scene, "Fishing_Camp"));
            Assert.Equal("Start Coastal village 0/2", node.GetObjectiveText());

            Assert.True(Send(_scene, "Coastal_Village"));
            Assert.True(_scene.Raids.GetExpeditionController(_scene.Assets.Get<ExpeditionDefintionSO>("Coastal_Village")).IsDone);
            Assert.Equal("Start Coastal village 1/2", node.GetObjectiveText());
            Assert.False(node.IsDone);
        }

        [Fact]
        public void WarriorsPowerCountsWarriorsPresentFollowsRemovalsAndCompletesAtTheThreshold()
        {
            Recruit(_scene, 0);
            QuestNode node = Run(_scene, "Quest_Warriors_Power");
            Assert.Equal("Reach warriors' power 3/9", node.GetObjectiveText());

            Recruit(_scene, 1);
            _scene.Get<Logic.RaidsSceneManager>().RemoveWarrior(_scene.Settlers[0]);
            Assert.Equal("Reach warriors' power 3/9", node.GetObjectiveText());
            Assert.False(node.IsDone);

            Recruit(_scene, 0, 2);
            Assert.True(node.IsDone);
            Assert.Equal("Reach warriors' power 9/9", node.GetObjectiveText());
        }
    }
}
