/*
 * Exercises the expedition table panel in a scene with two warriors: its tabs, opening and
 * closing, the settlement pawn's summary, and the waiting, running, resetting and done views of an
 * expedition pawn. Each test acts as a player would, clicking pawns, drafting warriors, pressing
 * buttons and passing minutes. It then reads the views' private fields through Inspector's Get,
 * Text and Count and compares labels, shown buttons and list sizes with the expedition logic.
 */
using System.Linq;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Raids.Presentation;
using ElleLia.VF.UI.Presentation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ElleLia.VF.Raids.Example.ExpeditionTablePanel;
using static ElleLia.VF.Raids.Example.Inspector;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class ExpeditionTablePanelTests
    {
        private readonly RaidsScene _scene = SceneWithWarriors(2);
        private ExpeditionTablePanel Ui => _scene.Ui;
        private WarriorController First => _scene.Raids.Warriors[0];
        private WarriorController Second => _scene.Raids.Warriors[1];

        /// <summary>
        /// The send action is a Button and the other two are plain GameObjects, so activeSelf is
        /// read on each. The tuple order is send, requirements not met, no free boat.
        /// </summary>
        private static (bool Send, bool Requirements, bool NoBoat) Buttons(Component p_waiting) =>
            (Get<Button>(p_waiting, "_mainButton").gameObject.activeSelf, Get<GameObject>(p_waiting, "_requirementsButton").activeSelf, Get<GameObject>(p_waiting, "_lackOfBoatsButton").activeSelf);

        [Fact]
        public void TheTableOpensThePanelOnItsFirstTabAndEscapeClosesTheInnermostLayerFirst()
        {
            var ui = Ui;
            var player = _scene.Get<InteractionPlayerManager>();
            // Other interactables leave the panel shut.
            _scene.Talk(_scene.Settlers[2]);
            Assert.False(ui.Panel.IsActive);
            // The settler's interaction is finished so that the table can then be opened.
            player.CurrentInteraction.FinishInteraction();

            Assert.True(ui.Open());
            Assert.True(ui.Panel.PanelReferences.gameObject.activeSelf && Cursor.visible);
            Assert.False(ui.Hud.IsActive);
            Assert.True(ui.Tabs[0].Content.gameObject.activeSelf && ui.Tabs[0].Selection.gameObject.activeSelf);
            // A tab button switches its content and its selection marker together, and leaves one
            // tab shown at a time.
            ui.Tabs[1].Button.onClick.Invoke();
            Assert.True(ui.Tabs[1].Content.gameObject.activeSelf && ui.Tabs[1].Selection.gameObject.activeSelf);
            Assert.False(ui.Tabs[0].Content.gameObject.activeSelf || ui.Tabs[0].Selection.gameObject.activeSelf);
            ui.Tabs[0].Button.onClick.Invoke();
            Assert.False(ui.Tabs[1].Content.gameObject.activeSelf);

            // Escape closes the warrior selection, then the pawn's view, then the panel.
            ui.Click("Coastal_Village");
            ui.Draft(First);
            ui.ClickFreeSlot();
            // Drafting a warrior and clicking a free slot opens the warrior selection as a layer
            // over the pawn's view.
            Assert.True(ui.Selection.gameObject.activeSelf);

            ui.Input.PressClosePanel();
            Assert.False(ui.Selection.gameObject.activeSelf);
            Assert.True(ui.Expedition.gameObject.activeSelf && First.Drafted);
            // Closing the pawn's view releases the drafted warrior.
            ui.Input.PressClosePanel();
            Assert.False(ui.Expedition.gameObject.activeSelf || First.Drafted);
            Assert.True(ui.Panel.IsActive);

            ui.Input.PressClosePanel();
            // Closing the panel also hides the cursor and the military building's camera and ends
            // the player's interaction; the table can be opened again afterwards.
            Assert.False(ui.Panel.PanelReferences.gameObject.activeSelf || Cursor.visible || _scene.MilitaryBuilding.Camera.activeSelf);
            Assert.True(ui.Hud.IsActive);
            Assert.Null(player.CurrentInteraction);
            Assert.True(ui.Open());
        }

        [Fact]
        public void TheSettlementPawnShowsFreeWarriorsAndBoatsAndTheRunningExpeditions()
        {
            Send(_scene, "Coastal_Village", First);
            var ui = Ui;
            ui.Open();
            ui.Click("Settlement");
            Component warriors = Get<Component>(ui.Settlement, "_settlementWarriors"), boats = Get<Component>(ui.Settlement, "_settlementBoats");
            UiElement list = Get<UiElement>(ui.Settlement, "_expeditions");
            // With one warrior out on Coastal_Village, the summary shows one free warrior and no
            // free boat.
            Assert.Equal(new[] { "Midgard", "1", "0" }, new[] { Text(ui.Settlement, "_name"), Text(warriors, "_warriorsAmount"), Text(boats, "_freeBoats") });
            Assert.False(Get<Component>(ui.Settlement, "_noExpeditionsLabel").gameObject.activeSelf);
            var row = list.RuntimeElements.Single().GetComponent<ExpeditionTableUiSettlementExpedition>();
            // The row's time is the run's remaining time, 240 minutes as 04:00, and it counts down
            // as minutes pass.
            Assert.Equal(new[] { "Coastal village", "1", "04:00" }, new[] { row.Name.text, row.Warriors.text, row.Time.text });
            _scene.PassMinutes(30);
            Assert.Equal("03:30", row.Time.text);

            // A row leads to its expedition's view.
            row.Button.onClick.Invoke();
            Assert.False(ui.Settlement.gameObject.activeSelf);
            Assert.True(ui.View<ExpeditionTableUiExpeditionInformationRunning>().gameObject.activeInHierarchy);

            // The summary follows the expedition's return.
            ui.Click("Settlement");
            // 30 plus 210 minutes make the village's full 240, so the warrior and the boat are
            // free again and the expedition list empties.
            _scene.PassMinutes(210);
            Assert.Equal(new[] { "2", "1" }, new[] { Text(warriors, "_warriorsAmount"), Text(boats, "_freeBoats") });
            Assert.Empty(list.RuntimeElements);
            Assert.True(Get<Component>(ui.Settlement, "_noExpeditionsLabel").gameObject.activeSelf);
        }

        [Fact]
        public void TheWaitingViewPlansAndSendsOnlyWithABoatEnoughWarriorsAndTheFavour()
        {
            var ui = Ui;
            ui.Open();
            ui.Click("Sacred_Grove");
            var waiting = ui.Waiting;
            Assert.True(waiting.gameObject.activeInHierarchy);
            string[] texts = { "_difficulty", "_time", "_favorPointsRequirement", "_powerStatistic", "_defenceStatistic", "_winningChance" };
            // Before anyone is drafted the statistics read zero and the favour requirement is 10
            // points of Njord; only the requirements action is shown.
            Assert.Equal(new[] { "Difficulty: Low", "06:00", "10 (Njord)", "0.00", "0.00", "0%" }, texts.Select(x => Text(waiting, x)));
            Assert.Equal(2, Count(waiting, "_rewardsGroup"));
            // One slot to fill, three locked until the one before is filled.
            Assert.Equal(4, Count(waiting, "_warriorsGroup"));
            Assert.Equal((false, true, false), Buttons(waiting));

            ui.Draft(First);
            Assert.Equal((false, true, false), Buttons(waiting));
            Assert.Equal(new[] { "3.00", "2.00", "37%" }, texts.Skip(3).Select(x => Text(waiting, x)));
            // The filled slot and the one it unlocks are the two interactable slot buttons.
            Assert.Equal(2, Get<System.Collections.Generic.List<ExpeditionTableUiWarrior>>(waiting, "_warriorsElements").Count(x => x.Button.interactable));
            _scene.Get<GodsSceneManager>().AddFavorPoints(_scene.Assets.Get<GodDefinitionSO>("God_Njord"), 10);
            // A power bonus of 50 %, as a logic node gives; the run goes out as previewed.
            _scene.Raids.OnGetPowerPointsModifier += () => 0.5f;
            ui.Draft(Second);
            // With the favour met and two warriors drafted, only the send action is shown; the
            // figures include the 50% power bonus.
            Assert.Equal((true, false, false), Buttons(waiting));
            Assert.Equal(new[] { "9.00", "4.00", "80%" }, texts.Skip(3).Select(x => Text(waiting, x)));

            PressMainButton(waiting);
            ExpeditionController grove = _scene.Raids.GetExpeditionController(_scene.Assets.Get<ExpeditionDefintionSO>("Sacred_Grove"));
            Assert.True(grove.IsRunning && First.IsOnExpedition && Second.IsOnExpedition);
            // The started controller keeps the figures the preview showed.
            Assert.Equal((9f, 4f, 80f), (grove.PowerPoints, grove.DefencePoints, grove.WinningChance));
            Assert.True(ui.View<ExpeditionTableUiExpeditionInformationRunning>().gameObject.activeInHierarchy);

            // The sent warriors are not offered for another expedition.
            ui.Click("Fishing_Camp");
            // Both warriors and the only boat are out, so Fishing_Camp shows the lack-of-boats
            // action and the selection offers no warriors.
            Assert.Equal((false, false, true), Buttons(ui.Waiting));
            ui.ClickFreeSlot();
            Assert.Equal(0, Count(ui.Selection, "_warriorsGroup"));
            // The first pawn, deselected, stays on the table with its route hidden.
            ui.Click("Sacred_Grove");
            Assert.True(ui.View<ExpeditionTableUiExpeditionInformationRunning>().gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheRunningViewShowsTheRunAndCancelsItUntilItIsRaided()
        {
            ExpeditionController village = Send(_scene, "Coastal_Village", First, Second);
            var ui = Ui;
            ui.Open();
            ui.Click("Coastal_Village");
            var running = ui.View<ExpeditionTableUiExpeditionInformationRunning>();
            Assert.True(running.gameObject.activeInHierarchy);
            // The view shows the controller's power and defence with two decimals.
            Assert.Equal(new[] { $"{village.PowerPoints:.00}", $"{village.DefencePoints:.00}", "100%" }, new[] { "_powerStatistic", "_defenceStatistic", "_winningChance" }.Select(x => Text(running, x)));
            Assert.Equal(2, Count(running, "_warriorsGroup"));

            _scene.PassMinutes(60);
            Assert.Equal("03:00", Text(running, "_time"));
            PressMainButton(running);
            PlayerLoop.Frame();
            // Pressing the main button at minute 60 cancels the run. After one frame of the player
            // loop the timer shows the 60-minute way back instead of the 180 minutes that were
            // left.
            Assert.Equal("01:00", Text(running, "_time"));
            _scene.PassMinutes(60);
            Assert.True(village.IsWaiting && village.IsLose);
            // After the lost return the pawn shows its waiting view again.
            Assert.True(ui.Waiting.gameObject.activeInHierarchy);

            Send(_scene, "Coastal_Village", First, Second);
            Assert.True(Get<Button>(running, "_mainButton").interactable);
            _scene.PassMinutes(120);
            // Once the run is raided at minute 120, the cancel button is no longer interactable.
            Assert.False(Get<Button>(running, "_mainButton").interactable);
        }

        [Fact]
        public void TheResettingAndDoneViewsListTheCollectedRewards()
        {
            Send(_scene, "Coastal_Village", First, Second);
            // Coastal_Village runs its full 240 minutes and ends done. Fishing_Camp's 120-minute
            // run leaves it resetting. Rewards from both are collected before the panel opens.
            _scene.PassMinutes(240);
            Send(_scene, "Fishing_Camp", First);
            _scene.PassMinutes(120);
            var ui = Ui;
            ui.Open();

            ui.Click("Coastal_Village");
            var done = ui.View<ExpeditionTableUiExpeditionInformationDone>();
            Assert.True(done.gameObject.activeInHierarchy);
            // Both the done and the resetting view list one entry per distinct item ID over all
            // collected rewards, not only this expedition's, and not one per stack.
            Assert.Equal(_scene.Raids.Rewards.Select(x => x.Item.ID).Distinct().Count(), Count(done, "_rewardsGroup"));
            // Stacks of one item are summed in its entry's tooltip.
            var silver = done.GetComponentsInChildren<ItemInfoTooltipRefs>().Single(x => x.Item.ItemName.GetLocalizedString() == "Silver");
            // A hover is simulated by calling OnPointerEnter with no event data.
            silver.GetComponent<TooltipEventPublisher>().OnPointerEnter(null);
            Assert.Equal(_scene.Raids.Rewards.Where(x => x.Item.Name == "Silver").Sum(x => x.Amount).ToString(), ui.Panel.ItemInfoTooltip.TooltipReferences.Texts["Amount"].text);

            ui.Click("Fishing_Camp");
            var resetting = ui.View<ExpeditionTableUiExpeditionInformationResetting>();
            Assert.True(resetting.gameObject.activeInHierarchy && !done.gameObject.activeSelf);
            Assert.Equal(_scene.Raids.Rewards.Select(x => x.Item.ID).Distinct().Count(), Count(resetting, "_rewardsGroup"));
            // Right after its run ends the camp shows the full 360 minutes of regeneration, and 90
            // minutes later 04:30.
            Assert.Equal("06:00", Text(resetting, "_timer"));
            _scene.PassMinutes(90);
            Assert.Equal("04:30", Text(resetting, "_timer"));
        }
    }
}
