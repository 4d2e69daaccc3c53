/*
 * Checks a SectorController built from three small JSON expeditions of ten minutes each: First,
 * Blocked, which First blocks, and Other. Run starts an expedition with no warriors and may cancel
 * it. It then ticks the sector twice for five minutes each, which takes the run through its whole
 * time. The tests check which expeditions unlocking opens, what a won, lost or still running
 * blocker does to Blocked, and when the sector raises its done event.
 */
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using UnityEngine;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class SectorTests
    {
        private readonly SectorController _sector;
        private readonly ExpeditionController _first;
        private readonly ExpeditionController _blocked;
        private readonly ExpeditionController _other;

        public SectorTests()
        {
            // The expeditions ask for no power, so a run that reaches its raid roll is won.
            string expedition = @"{{ ""_elementID"": {0}, ""_sector"": ""North"", ""_limitWinningChance"": 100, ""_blockedBy"": [{1}],
                ""_rewardAssortment"": ""Rewards"", ""_time"": {{ ""_minutes"": 10 }} }}";
            AssetLoader assets = Load(
                Asset("ElleLia.VF.Raids.Data.ExpeditionSectorSO", "North", "{}"),
                Asset("ElleLia.VF.Raids.Data.ExpeditionRewardsItemListConfigSO", "Rewards", "{}"),
                Asset("ElleLia.VF.Raids.Data.RaidsSceneConfigSO", "Config", "{}"),
                Asset("ElleLia.VF.Raids.Data.ExpeditionDefintionSO", "First", string.Format(expedition, 1, "")),
                Asset("ElleLia.VF.Raids.Data.ExpeditionDefintionSO", "Blocked", string.Format(expedition, 2, "\"First\"")),
                Asset("ElleLia.VF.Raids.Data.ExpeditionDefintionSO", "Other", string.Format(expedition, 3, "")));

            // The expeditions are passed in this order, which the index lookups below rely on.
            _sector = new SectorController(assets.Get<RaidsSceneConfigSO>("Config"), assets.Get<ExpeditionSectorSO>("North"),
                new[] { assets.Get<ExpeditionDefintionSO>("First"), assets.Get<ExpeditionDefintionSO>("Blocked"), assets.Get<ExpeditionDefintionSO>("Other") });
            _first = _sector.Expeditions[0];
            _blocked = _sector.Expeditions[1];
            _other = _sector.Expeditions[2];
        }

        private void Run(ExpeditionController p_expedition, bool p_cancel = false)
        {
            // An empty warrior array is enough, since the expeditions ask for no power.
            p_expedition.Start(new ExpeditionCreationParameters { Warriors = new WarriorController[0] });
            if (p_cancel)
                p_expedition.Cancel();
            // The first tick of 5 reaches the raid at the run's halfway point; the second brings
            // it back at 10 minutes.
            _sector.Tick(5);
            _sector.Tick(5);
        }

        [Fact]
        public void UnlockOpensOnlyExpeditionsWithoutBlockers()
        {
            bool unlocked = false;
            _sector.OnSectorUnlocked += _ => unlocked = true;

            _sector.Unlock();

            Assert.True(unlocked);
            Assert.False(_sector.IsLocked);
            Assert.False(_first.IsLocked);
            // Blocked stays locked while First is not won.
            Assert.True(_blocked.IsLocked);
        }

        [Fact]
        public void WonBlockerUnlocksTheBlockedExpeditionAndTheSectorIsDoneOnceNoneIsLocked()
        {
            int done = 0;
            _sector.OnSectorDone += _ => done++;
            _sector.Unlock();

            Run(_first);

            Assert.True(_first.IsDone);
            Assert.False(_blocked.IsLocked);
            // Winning First alone does not raise the done event.
            Assert.Equal(0, done);

            Run(_blocked);

            // The event is raised once, after Blocked's run is won.
            Assert.Equal(1, done);
        }

        [Fact]
        public void BlockerStillRunningKeepsTheBlockedExpeditionLockedWhenAnotherIsWon()
        {
            _sector.Unlock();
            var parameters = new ExpeditionCreationParameters { Warriors = new WarriorController[0] };
            _other.Start(parameters);
            // Other is five minutes in, at its halfway raid, when First starts.
            _sector.Tick(5);
            _first.Start(parameters);

            // First is raided and won halfway out while Other comes back won.
            _sector.Tick(5);

            Assert.True(_other.IsDone);
            Assert.True(_first.IsRunning && !_first.IsLose);
            // First has been raided and not lost, but its run is still going, so Blocked stays
            // locked.
            Assert.True(_blocked.IsLocked);
        }

        [Fact]
        public void LostBlockerKeepsTheBlockedExpeditionLocked()
        {
            _sector.Unlock();

            // A cancelled run skips its raid roll and comes back as lost.
            Run(_first, true);

            Assert.True(_first.IsLose);
            Assert.True(_first.IsWaiting);
            // First ends lost and waiting, so Blocked stays locked.
            Assert.True(_blocked.IsLocked);
        }
    }
}
