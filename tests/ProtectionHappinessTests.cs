/*
 * Checks that warriors at home raise settlement happiness and that sending one away lowers it,
 * using TestAssets scenes with no warriors and with two.
 */
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Settlement.Logic;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class ProtectionHappinessTests
    {
        [Fact]
        public void WarriorsAtHomeProtectTheSettlement()
        {
            RaidsScene scene = SceneWithWarriors(0);
            var happiness = scene.Get<HappinessSceneManager>();
            scene.PassMinutes(60);
            // With no warriors, an hour passes and happiness stays at 0.
            Assert.Equal(0, happiness.Happiness);

            scene = SceneWithWarriors(2);
            happiness = scene.Get<HappinessSceneManager>();
            // Power 3 + defence 2 each: 10 points for 3 settlers at 10 points a settler gives
            // a third of the maximum 10.
            Assert.Equal(3, happiness.Happiness);

            Send(scene, "Coastal_Village", scene.Raids.Warriors[0]);
            // With one warrior away, only its partner's 5 points count toward the settlement, and
            // the asserted happiness drops to 1.
            Assert.Equal(1, happiness.Happiness);
        }
    }
}
