/*
 * Checks two achievement schemes against expedition play in a full RaidsScene built from the found
 * assets, recording the name of each scheme the achievements manager reports as unlocked. One test
 * wins expeditions across a save and load. The other starts one expedition with a growing party.
 * Both assert only on the recorded names.
 */
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Raids.Example;
using Xunit;
using static ElleLia.VF.Raids.Tests.QuestNodeTests;

namespace ElleLia.VF.Raids.Tests
{
    public class AchievementTests
    {
        private readonly System.Collections.Generic.List<string> _unlocked = new();
        private RaidsScene _scene;

        public AchievementTests() => Scene(new RaidsScene(RaidsScene.FindAssets()));

        private void Scene(RaidsScene p_scene)
        {
            _scene = p_scene;
            // A loaded game is a new scene with its own manager, so the handler has to be added
            // again; _unlocked is not cleared, so names recorded before the save still count.
            _scene.Get<AchievementsSceneManager>().OnAchievementUnlocked += scheme => _unlocked.Add(scheme.name);
        }

        private bool IsUnlocked(string p_scheme) => _unlocked.Contains(p_scheme);

        [Fact]
        public void DefeatClansUnlocksOnceEveryListedExpeditionIsWonAcrossASave()
        {
            Recruit(_scene, 0, 1, 2);
            Assert.True(Send(_scene, "Fishing_Camp"));
            // A cancelled run comes back lost and does not count.
            Assert.True(Send(_scene, "Coastal_Village", p_cancel: true));
            Assert.False(IsUnlocked("Achievement_Defeat_Clans"));

            // Only Coastal_Village is still unwon at this point. An unlock right after loading
            // therefore shows that Fishing_Camp's win was carried through the save.
            Scene(SaveAndLoad(_scene));
            Assert.True(Send(_scene, "Coastal_Village"));
            Assert.True(IsUnlocked("Achievement_Defeat_Clans"));
        }

        [Fact]
        public void ExpeditionPointsUnlocksOnAStartMeetingBothThresholds()
        {
            Recruit(_scene, 0, 1, 2);
            var fishingCamp = _scene.Assets.Get<Data.ExpeditionDefintionSO>("Fishing_Camp");

            // Two warriors reach the power threshold but not the defence one.
            Assert.True(_scene.Raids.StartExpedition(fishingCamp, new Logic.ExpeditionCreationParameters { Warriors = new[] { _scene.Raids.Warriors[0], _scene.Raids.Warriors[1] } }));
            Assert.False(IsUnlocked("Achievement_Expedition_Points"));
            // Stopping frees the expedition and its two warriors, which lets the same expedition
            // start again with three.
            Assert.True(_scene.Raids.StopExpedition(fishingCamp));

            Assert.True(_scene.Raids.StartExpedition(fishingCamp, new Logic.ExpeditionCreationParameters { Warriors = new[] { _scene.Raids.Warriors[0], _scene.Raids.Warriors[1], _scene.Raids.Warriors[2] } }));
            // The unlock comes at the start itself, before any minutes pass.
            Assert.True(IsUnlocked("Achievement_Expedition_Points"));
        }
    }
}
