/*
 * Tests for the warriors tab of the expedition table panel. Each test recruits settlers directly
 * through the raids scene manager, opens the tab, then drives it through its buttons, slots and
 * picker. The checks cover the warrior's rank, equipment and power points, and the amounts left in
 * the player's inventory. The helpers add items to the player and read amounts back by scheme
 * name.
 */
using System.Linq;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.UI.Presentation;
using TMPro;
using UnityEngine;
using Xunit;

namespace ElleLia.VF.Raids.Tests
{
    public class WarriorsTabTests
    {
        /// <summary>
        /// xUnit constructs the class anew for each fact, so every test starts from its own scene,
        /// recruits and inventory.
        /// </summary>
        private readonly RaidsScene _scene = new RaidsScene(RaidsScene.FindAssets());

        /// <summary>
        /// Skips the recruiting dialogue used by SceneWithWarriors and adds the warrior through the
        /// concrete manager, then looks the controller up by settler; Single throws unless exactly
        /// one warrior has that settler.
        /// </summary>
        private WarriorController Recruit(int p_settler)
        {
            ((RaidsSceneManager)_scene.Raids).AddWarrior(_scene.Settlers[p_settler]);
            return _scene.Raids.Warriors.Single(x => x.Settler == _scene.Settlers[p_settler]);
        }

        /// <summary>
        /// Builds the Military_Building, interacts with its table and clicks the warriors tab.
        /// </summary>
        private ExpeditionTablePanel OpenWarriorsTab()
        {
            _scene.Build("Military_Building");
            _scene.Ui.Open();
            // Index 1 is the warriors tab; invoking its button runs the same click handler the UI
            // uses.
            _scene.Ui.Tabs[1].Button.onClick.Invoke();
            return _scene.Ui;
        }

        private Item Give(string p_scheme, int p_amount = 1)
        {
            // Returns the created instance so a test can change its own state, such as Bounded,
            // after it is in the inventory.
            Item item = _scene.Assets.Get<ItemSchemeSO>(p_scheme).CreateEntityInstance(_scene.Scene);
            _scene.Player.GetElement<IInventoryObjectManager>().Add(item, p_amount);
            return item;
        }

        /// <summary>
        /// Counts by scheme, not by the instance that Give returned.
        /// </summary>
        private int Amount(string p_scheme) =>
            _scene.Player.GetElement<IInventoryObjectManager>().GetItemAmount(_scene.Assets.Get<ItemSchemeSO>(p_scheme));

        [Fact]
        public void PromotionIsOfferedAtTheRankThresholdAndPaysTheRankItemsOnlyWhenAllAreHeld()
        {
            WarriorController recruit = Recruit(0), levelled = Recruit(1);
            // One level up reaches the recruit rank's threshold, so only this warrior is offered
            // Promote.
            levelled.LevelUp();
            var ui = OpenWarriorsTab();

            ui.Select(recruit);
            Assert.False(ui.Promote.gameObject.activeSelf);
            ui.Select(levelled);
            Assert.True(ui.Promote.gameObject.activeSelf);

            // The recruit rank costs 2 iron bars and 10 silver: with 5 silver nothing is taken.
            Item iron = Give("Item_Iron_Bar", 2);
            Give("Item_Silver", 5);
            ui.Promote.onClick.Invoke();
            Assert.Equal("Rank_Recruit", levelled.Rank.name);
            // Nothing changed, so a promotion short of any item takes none of the held items.
            Assert.Equal((2, 5), (Amount("Item_Iron_Bar"), Amount("Item_Silver")));

            // Null event data is enough to show the cost tooltip here.
            ui.Promote.GetComponent<TooltipEventPublisher>().OnPointerEnter(null);
            Assert.True(ui.PromoteItems.gameObject.activeSelf);
            // Each cost line reads held over required, green when enough and red when short; texts
            // without a slash are filtered out.
            Assert.Equal(new[] { "<color=\"green\">2</color>/2", "<color=\"red\">5</color>/10" },
                ui.PromoteItems.GetComponentsInChildren<TMP_Text>().Where(x => x.text.Contains('/')).Select(x => x.text));

            // 5 plus 6 gives 11 silver, over the 10 required.
            Give("Item_Silver", 6);
            // Bound iron can't pay until it is unbound.
            iron.Bounded = true;
            ui.Promote.onClick.Invoke();
            Assert.Equal("Rank_Recruit", levelled.Rank.name);
            iron.Bounded = false;
            ui.Promote.onClick.Invoke();
            Assert.Equal("Rank_Warrior", levelled.Rank.name);
            // 2 minus 2 leaves 0 iron, and 11 minus 10 leaves 1 silver.
            Assert.Equal((0, 1), (Amount("Item_Iron_Bar"), Amount("Item_Silver")));
            // The warrior rank asks for level 3, and the cost tooltip is gone.
            Assert.False(ui.Promote.gameObject.activeSelf);
            Assert.False(ui.PromoteItems.gameObject.activeSelf);
            // The promotion rebuilt the list; escape still closes the warrior's information first.
            ui.Input.PressClosePanel();
            Assert.False(ui.Slots[0].gameObject.activeInHierarchy);
            // The panel itself stays open after that first escape.
            Assert.True(ui.Panel.IsActive);
        }

        [Fact]
        public void PickerOffersStatItemsAndEquippingMovesThemBetweenPlayerAndWarrior()
        {
            WarriorController warrior = Recruit(0);
            var ui = OpenWarriorsTab();
            foreach (string item in new[] { "Item_Sword", "Item_Long_Axe", "Item_Training_Sword", "Item_Round_Shield" }) Give(item);
            ui.Select(warrior);
            // Kept so the checks below measure what each piece adds.
            float power = warrior.PowerPoints;

            ui.ClickSlot(0);
            // Only the sword and the long axe are listed for slot 0, so the training sword and the
            // shield are left out.
            Assert.Equal(new[] { "Sword", "Long axe" }, ui.Offered);
            // Hovering an entry shows its statistics in the item tooltip at the mouse.
            Input.mousePosition = new Vector3(120, 80, 0);
            ui.Picker.GetComponentsInChildren<TooltipEventPublisher>()[0].OnPointerEnter(null);
            var texts = ui.Panel.ItemInfoTooltip.TooltipReferences.Texts;
            // The tuple checks the name, a power of 4, and that the defence row is hidden for the
            // sword.
            Assert.Equal(("Sword", "4", false), (texts["Name"].text, texts["Power"].text, texts["Defence"].transform.parent.parent.gameObject.activeSelf));
            Assert.Equal(Input.mousePosition, ui.Panel.ItemInfoTooltip.TooltipReferences.Transform.position);
            ui.Pick("Sword");
            Assert.Equal("Sword", warrior.MainWeapon.Item.Name);
            Assert.Equal(0, Amount("Item_Sword"));
            Assert.Equal(power + 4, warrior.PowerPoints);
            // The panel shows power with two decimals.
            Assert.Equal($"{power + 4:0.00}", ui.Power.text);

            // Clicking a filled slot unequips it, returning the sword and its 4 power.
            ui.ClickSlot(0);
            Assert.Null(warrior.MainWeapon);
            Assert.Equal(1, Amount("Item_Sword"));
            Assert.Equal(power, warrior.PowerPoints);

            // A two-handed weapon sends the shield back to the player and takes the shield slot.
            ui.ClickSlot(3);
            ui.Pick("Round shield");
            Assert.Equal(0, Amount("Item_Round_Shield"));
            ui.ClickSlot(0);
            ui.Pick("Long axe");
            Assert.Null(warrior.Shield);
            Assert.Equal(1, Amount("Item_Round_Shield"));
            // The axe also fills slot 3, and that slot's button is disabled.
            Assert.Same(warrior.MainWeapon, ui.Slots[3].Item);
            Assert.False(ui.Slots[3].Button.enabled);
            // Compared to 3 decimal places, since the 1.1 factor gives an inexact float product.
            Assert.Equal((power + 7) * 1.1f, warrior.PowerPoints, 3);
        }

        [Fact]
        public void EquipmentIsLockedOnAnExpeditionAndWornOutGearLeavesItsSlot()
        {
            WarriorController warrior = Recruit(0);
            var ui = OpenWarriorsTab();
            // A maximum durability of 1 lets a single expedition wear the sword out.
            Inspector.SetField(_scene.Assets.Get<ItemSchemeSO>("Item_Sword").Data, "_maxDurability", 1f);
            Give("Item_Sword");
            Give("Item_Mail_Armour");
            ui.Select(warrior);
            ui.ClickSlot(0);
            ui.Pick("Sword");
            ui.ClickSlot(2);
            ui.Pick("Mail armour");

            ExpeditionDefintionSO village = _scene.Assets.Get<ExpeditionDefintionSO>("Coastal_Village");
            warrior.Drafted = true;
            // Drafting first mirrors Send in TestAssets; StartExpedition reports success with
            // true.
            Assert.True(_scene.Raids.StartExpedition(village, new ExpeditionCreationParameters { Warriors = new[] { warrior } }));
            // While away, clicks on slots neither unequip nor open the picker.
            ui.ClickSlot(0);
            ui.ClickSlot(1);
            Assert.NotNull(warrior.MainWeapon);
            Assert.Equal(0, Amount("Item_Sword"));
            Assert.False(ui.Picker.gameObject.activeSelf);

            // The run wears both pieces: the sword with 1 durability breaks, the armour lasts.
            _scene.PassMinutes((int)village.Time.TotalMinutes);
            Assert.False(warrior.IsOnExpedition);
            Assert.Null(warrior.MainWeapon);
            // The armour is worn below full but kept, so its durability lands between 1 and 99.
            Assert.InRange(((ClothItem)warrior.Armor).Durability, 1f, 99f);
        }
    }
}
