using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class ProgressionTests
    {
        [Fact]
        public void SettlementPeriodsTrainWarriorsAtHomeAndExpeditionsLevelUpThoseAway()
        {
            RaidsScene scene = SceneWithWarriors(2);
            WarriorController home = scene.Raids.Warriors[0], away = scene.Raids.Warriors[1];

            // Level 0 and no attribute level: the rank's points alone.
            Assert.Equal((3f, 2f), (home.PowerPoints, home.DefencePoints));

            Send(scene, "Coastal_Village", away);
            // Ten 60-minute periods of 10 points each make one attribute level for the warrior at
            // home; the one away gets the expedition's 60 experience (level 1 at 50) instead.
            scene.Get<DateTimeSceneManager>().TimeLapse(600);
            scene.Raids.GetTotalPowerPoints();
            scene.Raids.UpdateWarriorDefencePoints(home);
            scene.Raids.UpdateWarriorDefencePoints(away);

            // (level + attribute level) * the level's curve value + the rank's points.
            Assert.Equal((0, 4f, 3f), (home.Level, home.PowerPoints, home.DefencePoints));
            Assert.Equal((1, 60f), (away.Level, away.Experience));
            Assert.Equal((1.25f + 3f, 1.125f + 2f), (away.PowerPoints, away.DefencePoints));
        }

        [Fact]
        public void AWarriorRecruitedPartWayThroughAPeriodGetsItsShare()
        {
            RaidsScene scene = new RaidsScene(RaidsScene.FindAssets());
            scene.Build("Barracks");
            scene.PassMinutes(45);
            ((RaidsSceneManager)scene.Raids).AddWarrior(scene.Settlers[0]);

            // 15 of the first period's 60 minutes as a warrior: a quarter of 10 points; then 50
            // more whole periods make 502.5 points, attribute level 5.
            scene.Get<DateTimeSceneManager>().TimeLapse(15 + 50 * 60);
            scene.Raids.GetTotalPowerPoints();

            Assert.Equal((0 + 5) * 1f + 3f, scene.Raids.Warriors[0].PowerPoints);
        }
    }
}
