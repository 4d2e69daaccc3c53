using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Logic;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class WagesTests
    {
        [Fact]
        public void CollectedTaxesPayWagesAndUnpaidPeriodsBringPenaltiesAndUnhappiness()
        {
            RaidsScene scene = SceneWithWarriors(2);
            var taxes = scene.Get<TaxesSceneManager>();
            var happiness = scene.Get<HappinessSceneManager>();
            WarriorController paid = scene.Raids.Warriors[0], unpaid = scene.Raids.Warriors[1];

            // Recruits earn 2 each; 3 collected leaves the second one 1 short.
            taxes.CollectTaxes(3);
            scene.PassMinutes(60);

            Assert.Equal(0, taxes.GetTaxes());
            Assert.Equal((0, 0), (paid.GetUnpaidWage(), paid.UnpaidPeriod));
            Assert.Equal((1, 1, 0.5f), (unpaid.GetUnpaidWage(), unpaid.UnpaidPeriod, unpaid.WagePayFactor));
            Assert.Equal(5, scene.Raids.WageController.GetTotalWage());
            // 3 collected over 1 unpaid, times the first period's modifier 0.75.
            Assert.Equal(2.25f, scene.Raids.WageController.Penalty);
            // One unpaid period at half pay: 1 * 0.5 * -10.
            Assert.Equal(happiness.Happiness - 5, happiness.GetSettlerHappiness(unpaid.Settler));
            Assert.Equal(happiness.Happiness, happiness.GetSettlerHappiness(paid.Settler));

            // A fully paid period clears the debt and restores the starting penalty.
            taxes.CollectTaxes(10);
            scene.PassMinutes(60);

            Assert.Equal(5, taxes.GetTaxes());
            Assert.Equal((0, 0), (unpaid.GetUnpaidWage(), unpaid.UnpaidPeriod));
            Assert.Equal(1f, scene.Raids.WageController.Penalty);
            Assert.Equal(happiness.Happiness, happiness.GetSettlerHappiness(unpaid.Settler));
        }
    }
}
