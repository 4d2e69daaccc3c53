/*
 * Drives expedition runs through simulated minutes in a scene with two warriors and checks the
 * states of the expedition's controller: running, raided, done or resetting, and waiting again.
 * Send starts a run and PassMinutes advances the clock. The asserts then read the controller, the
 * warriors, the boats and the collected rewards. The timings in the asserts are these:
 * Coastal_Village runs 240 minutes and is raided at 120, Fishing_Camp runs 120 and then
 * regenerates for 360.
 */
using System.Linq;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class ExpeditionRunTests
    {
        private readonly RaidsScene _scene = SceneWithWarriors(2);
        private WarriorController First => _scene.Raids.Warriors[0];
        private WarriorController Second => _scene.Raids.Warriors[1];

        [Fact]
        public void ARunIsRaidedAtHalfTimeAndReturnsWithRewardsAndExperience()
        {
            // The village gives two round shields, which do not stack.
            Inspector.SetField(_scene.Assets.Get<ExpeditionRewardsItemListConfigSO>("Rewards_Coastal_Village").LimitedAssortment.Items[0], "_amount", 2);
            ExpeditionController village = Send(_scene, "Coastal_Village", First, Second);
            Assert.True(village.IsRunning);
            Assert.Equal(0, _scene.Raids.BoatsController.GetFreeBoatsCount());
            // The only boat is out, and a running expedition cannot start again.
            Assert.True(Send(_scene, "Fishing_Camp", First).IsWaiting);

            _scene.PassMinutes(119);
            Assert.False(village.IsRaided);
            // The raid lands exactly at minute 120, halfway through the 240-minute run; being
            // raided does not by itself make the run lost.
            _scene.PassMinutes(1);
            Assert.True(village.IsRaided);
            Assert.False(village.IsLose);

            _scene.PassMinutes(120);
            Assert.True(village.IsDone);
            Assert.False(First.IsOnExpedition || First.Drafted);
            Assert.Equal(1, _scene.Raids.BoatsController.GetFreeBoatsCount());
            Assert.Equal(30f, First.Experience);
            Assert.Contains(_scene.Raids.Rewards, stack => stack.Item.Name == "Silver" && stack.Amount > 0);
            Assert.Equal(2, _scene.Raids.Rewards.Count(stack => stack.Item.Name == "Round shield" && stack.Amount == 1));
        }

        [Fact]
        public void AReplayableRunRegeneratesBeforeItCanBePlayedAgain()
        {
            ExpeditionController camp = Send(_scene, "Fishing_Camp", First);
            _scene.PassMinutes(120);
            // A replayable run does not go straight back to waiting. It regenerates for 360
            // minutes, checked one minute on either side of the end.
            Assert.True(camp.IsResetting);

            _scene.PassMinutes(359);
            Assert.True(camp.IsResetting);
            _scene.PassMinutes(1);
            Assert.True(camp.IsWaiting);
        }

        [Fact]
        public void StopIsRefusedOnceRaidedAndCancelTurnsTheRunBackAsLost()
        {
            int returns = 0;
            _scene.Get<NotificationSceneManager>().OnNotificationPrinted += _ => returns++;
            ExpeditionController village = Send(_scene, "Coastal_Village", First);
            _scene.PassMinutes(30);
            // At minute 30, before the raid, a stop ends the run at once: the expedition is
            // waiting again, the warrior is free and the boat is back.
            Assert.True(_scene.Raids.StopExpedition(village.Definition));
            Assert.True(village.IsWaiting);
            Assert.False(First.IsOnExpedition);
            Assert.Equal(1, _scene.Raids.BoatsController.GetFreeBoatsCount());

            Send(_scene, "Coastal_Village", First);
            _scene.PassMinutes(60);
            // A cancel is accepted once; a second cancel of the same run is refused.
            Assert.True(_scene.Raids.CancelExpedition(village.Definition));
            Assert.False(_scene.Raids.CancelExpedition(village.Definition));

            // The way back is as long as the way out: 60 minutes, with no raid on the way.
            _scene.PassMinutes(59);
            Assert.True(village.IsRunning);
            _scene.PassMinutes(1);
            Assert.True(village.IsWaiting);
            Assert.True(village.IsLose);
            Assert.Empty(_scene.Raids.Rewards);
            // Only one notification has been printed through the stop, the new send and the
            // cancelled run's return.
            Assert.Equal(1, returns);

            Send(_scene, "Coastal_Village", First);
            _scene.PassMinutes(120);
            // After 120 minutes this run has been raided, so a stop is refused.
            Assert.False(_scene.Raids.StopExpedition(village.Definition));
        }
    }
}
