/*
 * Checks how a reward list draws items from its limited, repeatable and additional assortments.
 * The assets are built from JSON by TestAssets.
 */
using System.Collections.Generic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Raids.Data;
using UnityEngine;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class RewardDrawingTests
    {
        /// <summary>
        /// Limited holds Axe and Fur, repeatable holds Mead and Silver, and additional holds Amber;
        /// Silver is left out of the count that the 4 to 5 range bounds.
        /// </summary>
        private readonly AssetLoader _assets = Load(
            Item("Axe", 1), Item("Fur", 2), Item("Mead", 3), Item("Amber", 4), Item("Silver", 393216),
            Asset("ElleLia.VF.Raids.Data.ExpeditionRewardsItemListConfigSO", "Rewards", $@"{{
                ""_limitedAssortment"": {{ ""_items"": [{Reward("Axe", 1)}, {Reward("Fur", 2)}] }},
                ""_repeatableAssortment"": {{ ""_items"": [{Reward("Mead", 3)}, {Reward("Silver", 20)}] }},
                ""_additionalAssortment"": {{ ""_items"": [{Reward("Amber", 5)}], ""_excludedItemsFromCalculateAmount"": [""Silver""],
                    ""_totalItemsAmountRange"": {{ ""x"": 4, ""y"": 5 }} }} }}"));

        private ItemSchemeSO Scheme(string p_name) => _assets.Get<ItemSchemeSO>(p_name);

        [Fact]
        public void DrawSkipsDrawnLimitedItemsGivesRepeatablesAndFillsAdditionalUpToTheRange()
        {
            var rewards = _assets.Get<ExpeditionRewardsItemListConfigSO>("Rewards");

            // Axe is passed as already drawn, and null is given for the locked set.
            List<(ItemSchemeSO, int)> drawn = rewards.DrawItems(new HashSet<ItemSchemeSO> { Scheme("Axe") }, null);

            // Range 4..5 draws 4 stacks in all; three are taken, but the silver is excluded from
            // the count, so the additional list adds two.
            Assert.Equal(new[] { (Scheme("Fur"), 2), (Scheme("Mead"), 3), (Scheme("Silver"), 20), (Scheme("Amber"), 2) }, drawn);
        }

        [Fact]
        public void LockedItemsAreLeftOutOfEveryList()
        {
            var rewards = _assets.Get<ExpeditionRewardsItemListConfigSO>("Rewards");

            // Nothing has been drawn before; Fur, Mead and Amber are locked.
            List<(ItemSchemeSO, int)> drawn = rewards.DrawItems(new HashSet<ItemSchemeSO>(), new HashSet<ItemSchemeSO> { Scheme("Fur"), Scheme("Mead"), Scheme("Amber") });

            // Only the unlocked Axe and Silver remain, and with Amber locked the additional list
            // adds nothing.
            Assert.Equal(new[] { (Scheme("Axe"), 1), (Scheme("Silver"), 20) }, drawn);
        }
    }
}
