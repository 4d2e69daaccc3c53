/*
 * Drives the Quest_Raids quest and the Quest_Warriors_Power node through recruits and expeditions.
 * It also holds the Send, Recruit and SaveAndLoad helpers that other test classes call. Send
 * starts a run with the first warriors, can cancel it, then passes the expedition's whole time.
 * SaveAndLoad writes the scene to a temp file, loads it into a newly built scene, runs one frame
 * and deletes the file. Objective reads the current node's text, or null once the quest has no
 * current node.
 */
using System.IO;
using System.Linq;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Save.Logic;
using UnityEngine;
using Xunit;

namespace ElleLia.VF.Raids.Tests
{
    public class QuestNodeTests
    {
        /// <summary>
        /// Not readonly, because the quest test replaces it with each loaded scene.
        /// </summary>
        private RaidsScene _scene = new RaidsScene(RaidsScene.FindAssets());

        /// <summary>
        /// Starts the expedition with the first warriors and lets its time pass.
        /// </summary>
        internal static bool Send(RaidsScene p_scene, string p_expedition, int p_warriors = 3, bool p_cancel = false)
        {
            var definition = p_scene.Assets.Get<ExpeditionDefintionSO>(p_expedition);
            // Take stops at the warriors present, so with fewer than p_warriors the run takes all
            // of them.
            bool started = p_scene.Raids.StartExpedition(definition, new Logic.ExpeditionCreationParameters { Warriors = p_scene.Raids.Warriors.Take(p_warriors).ToArray() });
            if (p_cancel)
                p_scene.Raids.CancelExpedition(definition);
            // Time passes even when the start was refused or the run cancelled.
            p_scene.PassMinutes((int)definition.Time.TotalMinutes);
            // The result says whether the start succeeded, not how the run ended.
            return started;
        }

        internal static void Recruit(RaidsScene p_scene, params int[] p_settlers)
        {
            // Each index picks a settler from the scene's list and recruits it in that order.
            foreach (int settler in p_settlers) p_scene.Get<Logic.RaidsSceneManager>().AddWarrior(p_scene.Settlers[settler]);
        }

        internal static RaidsScene SaveAndLoad(RaidsScene p_scene)
        {
            // GetTempFileName creates an empty file, which Save then fills.
            string file = Path.GetTempFileName();
            p_scene.Get<SaveSceneManager>().Save(file);
            var loaded = new RaidsScene(RaidsScene.FindAssets());
            loaded.Get<SaveSceneManager>().Load(file);
            // One frame runs before the loaded scene is returned, so callers see it after its
            // first update.
            PlayerLoop.Frame();
            File.Delete(file);
            return loaded;
        }

        private string Objective() => _scene.Get<QuestsSceneManager>().GetCurrentNode(_scene.Assets.Get<QuestSO>("Quest_Raids"))?.GetObjectiveText();

        [Fact]
        public void TheQuestMovesOnAsItsNodesAreDoneRunsItsLogicNodesAndKeepsItsStepAcrossASave()
        {
            Recruit(_scene, 0);
            // One of the two recruits is done.
            Assert.Equal("Recruit warriors 1/2", Objective());
            Recruit(_scene, 1, 2);
            // Only its expedition going into Running counts.
            Assert.True(Send(_scene, "Fishing_Camp"));
            // Even cancelled straight away, this run entered Running, so the village count moves
            // to 1.
            Assert.True(Send(_scene, "Coastal_Village", p_cancel: true));
            Assert.Equal("Start Coastal village 1/2", Objective());

            // The quest step comes back from the save.
            _scene = SaveAndLoad(_scene);
            Assert.Equal("Start Coastal village 1/2", Objective());
            var scheme = _scene.Assets.Get<ItemSchemeSO>("Item_Skidbladnir");
            var inventory = _scene.Player.GetElement<IInventoryObjectManager>();
            Item artifact = scheme.CreateEntityInstance(_scene.Scene);
            // The artifact is added here, and after the quest completes the inventory holds none
            // of it.
            artifact.Bounded = true;
            inventory.Add(artifact);

            Assert.True(Send(_scene, "Coastal_Village"));
            // The second village start completes the quest, so there is no current node.
            Assert.Null(Objective());
            Assert.Equal(0, inventory.GetItemAmount(scheme));
            // The quest's logic nodes have raised the boat limit, set the power, defence and time
            // modifiers, unlocked Far_Isles and turned off the happiness modifier.
            Assert.Equal(2, _scene.Raids.BoatsController.MaxBoats);
            Assert.Equal(1.2f, _scene.Raids.GetPowerPointsModifier(), 3);
            Assert.Equal(1.2f, _scene.Raids.GetDefencePointsModifier(), 3);
            Assert.Equal(0.8f, _scene.Raids.GetExpeditionTimeModifier(), 3);
            Assert.False(_scene.Raids.GetSectorController(_scene.Assets.Get<ExpeditionSectorSO>("Far_Isles")).IsLocked);
            Assert.False(_scene.Raids.EnabledHappinessModifier);

            // A loaded game runs the passed logic nodes again before the boats take their runs.
            Assert.True(TestAssets.Send(_scene, "Island_Fort", _scene.Raids.Warriors[0]).IsRunning);
            Assert.True(TestAssets.Send(_scene, "Fishing_Camp", _scene.Raids.Warriors[1]).IsRunning);
            _scene = SaveAndLoad(_scene);
            // After the load, each boat still holds its run, in the order the runs were started.
            Assert.Equal(new[] { "Island_Fort", "Fishing_Camp" }, _scene.Raids.BoatsController.Boats.Select(x => x.Expedition?.Definition.name));
            Assert.Equal(0.8f, _scene.Raids.GetExpeditionTimeModifier(), 3);
            Assert.False(_scene.Raids.EnabledHappinessModifier);
            // A full day covers both runs, so no warrior is still away.
            _scene.PassMinutes(24 * 60);
            Assert.DoesNotContain(_scene.Raids.Warriors, x => x.IsOnExpedition);
        }

        [Fact]
        public void WarriorsPowerCountsWarriorsPresentFollowsRemovalsAndCompletesAtTheThreshold()
        {
            Recruit(_scene, 0);
            var node = _scene.Assets.Get<QuestNode>("Quest_Warriors_Power");
            node.Initialize(_scene.Player);
            node.Enable(_scene.Player);
            // One recruit gives power 3 of the threshold 9.
            Assert.Equal("Reach warriors' power 3/9", node.GetObjectiveText());

            Recruit(_scene, 1);
            _scene.Get<Logic.RaidsSceneManager>().RemoveWarrior(_scene.Settlers[0]);
            // Adding the second settler and removing the first leaves one warrior, so the power is
            // still 3.
            Assert.Equal("Reach warriors' power 3/9", node.GetObjectiveText());
            Assert.False(node.IsDone);

            Recruit(_scene, 0, 2);
            // Three warriors at 3 each reach 9, so the node is done.
            Assert.True(node.IsDone);
            Assert.Equal("Reach warriors' power 9/9", node.GetObjectiveText());
        }
    }
}
