/*
 * Runs one scripted session of the raids scene as a console program. Printers are subscribed to
 * the raids manager's events and to the notification, achievement and quest managers, so the
 * module's reactions appear between the explicit status lines. The session goes through
 * recruiting, building, drafting and sending expeditions, and letting game time pass. It then
 * moves loot, equips and promotes a warrior, closes the panel with escape, hires a warrior away,
 * trains, collects taxes and finally saves and loads into a fresh scene. Each step uses the game's
 * own entry points: dialogue Lua functions, UI clicks through ExpeditionTablePanel, and the
 * interaction, input and time managers. Later steps rely on the warriors recruited in the first
 * one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Raids.Presentation;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Logic;
using PixelCrushers.DialogueSystem;
using UnityEngine;

namespace ElleLia.VF.Raids.Example
{
    /// <summary>
    /// Starts the raids scene and plays a short session through the module's own entry points,
    /// printing what the module reports.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Reads each named TMP field of the view and joins the texts, so the fields "_time" and
        /// "_winningChance" print as "&lt;time&gt;, &lt;chance&gt;".
        /// </summary>
        private static string Texts(Component p_view, params string[] p_fields)
        {
            return string.Join(", ", p_fields.Select(field => ExpeditionTablePanel.Text(p_view, field)));
        }

        /// <summary>
        /// Formats each stack as amount then item name, joined by commas, for example "2 Leather, 1
        /// Round shield".
        /// </summary>
        private static string Stacks(IEnumerable<ItemStack> p_stacks)
        {
            return string.Join(", ", p_stacks.Select(stack => $"{stack.Amount} {stack.Item.Name}"));
        }

        public static void Main()
        {
            var scene = new RaidsScene(RaidsScene.FindAssets());
            IRaidsSceneManager raids = scene.Raids;
            raids.OnWarriorAdded += warrior => Console.WriteLine($"Recruited {warrior.Settler.BaseInfo.Name}: rank {warrior.Rank.Name}, power {warrior.PowerPoints}, defence {warrior.DefencePoints}");
            // The nested conditional adds nothing while the expedition is not raided, then ",
            // lost" when IsLose is set and ", won" otherwise.
            raids.OnExpeditionStateChanged += expedition => Console.WriteLine($"{expedition.Definition.Name}: {expedition.State}{(expedition.IsRaided ? expedition.IsLose ? ", lost" : ", won" : "")}");
            raids.OnRewardsUpdate += () => Console.WriteLine("Loot: " + Stacks(raids.Rewards));
            scene.Get<NotificationSceneManager>().OnNotificationPrinted += notification => Console.WriteLine("Notification: " + notification.Text);
            scene.Get<AchievementsSceneManager>().OnAchievementUnlocked += achievement => Console.WriteLine("Achievement unlocked: " + achievement.name);
            var quests = scene.Get<QuestsSceneManager>();
            // A quest with no current node prints "done".
            quests.OnQuestMovedOn += quest => Console.WriteLine($"Quest {quest.name}: {quests.GetCurrentNode(quest)?.GetObjectiveText() ?? "done"}");
            Console.WriteLine("Quest Quest_Raids: " + quests.GetCurrentNode(scene.Assets.Get<QuestSO>("Quest_Raids")).GetObjectiveText());
            Console.WriteLine($"Settlement {scene.Get<SettlementSceneManager>().SettlementName}: {scene.Settlers.Count} settlers, sectors unlocked: {string.Join(", ", raids.Sectors.Where(s => !s.IsLocked).Select(s => s.Definition.ElementName))}");

            Console.WriteLine("\n-- Talking to the settlers");
            // Only the first two settlers are talked to, and each is recruited in turn.
            foreach (SettlerAiManager settler in scene.Settlers.Take(2))
            {
                scene.Talk(settler);
                Console.WriteLine($"{settler.BaseInfo.Name}: canBeRecruited() = {Lua.Run("return canBeRecruited()").AsBool}");
                // The Lua check runs again here rather than reusing the printed value; when it
                // fails, the Barracks are built and the check is printed once more.
                if (!Lua.Run("return canBeRecruited()").AsBool)
                {
                    Console.WriteLine("Building the Barracks");
                    scene.Build("Barracks");
                    Console.WriteLine($"{settler.BaseInfo.Name}: canBeRecruited() = {Lua.Run("return canBeRecruited()").AsBool}");
                }
                // The recruitment call runs whether or not the check after building the Barracks
                // passed.
                Lua.Run("recruitWarrior()");
                Console.WriteLine($"{settler.BaseInfo.Name}: isWarriorRecruited() = {Lua.Run("return isWarriorRecruited()").AsBool}");
                // Ending the dialogue interaction frees the player for the next settler's Talk.
                scene.Get<InteractionPlayerManager>().CurrentInteraction.FinishInteraction();
            }

            Console.WriteLine("\n-- Building the Military_Building and its experience upgrade");
            MilitaryBuilding military = scene.MilitaryBuilding;
            scene.Build("Military_Building");
            military.Construction.BuildUpgrade(scene.Assets.Get<ExpeditionExperienceUpgradeDefinitionSO>("Upgrade_Expedition_Experience"));
            var player = scene.Get<InteractionPlayerManager>();
            // Interpolation evaluates left to right, so StartInteraction runs before the Building
            // and CurrentInteraction checks read its outcome.
            Console.WriteLine($"Plate: interaction {player.StartInteraction(military.PlateManager, new RaycastHit())}, leads to the building: {military.PlateManager.Building != null}, player free again: {player.CurrentInteraction == null}");

            Console.WriteLine("\n-- At the expedition table");
            ExpeditionTablePanel ui = scene.Ui;
            // Detection comes before Prompt is read, so the printed texts are those shown for the
            // table.
            player.Detect(military.Manager, new RaycastHit());
            Console.WriteLine("Prompt: " + string.Join(" | ", ui.Prompt.Select(text => text.text)));
            Console.WriteLine($"Interact: {ui.Open()}, panel open {ui.Panel.IsActive}, table camera on {military.Camera.activeSelf}");
            ui.Click("Settlement");
            Console.WriteLine($"Settlement {ExpeditionTablePanel.Text(ui.Settlement, "_name")}: free warriors {ExpeditionTablePanel.Text(Inspector.Get<Component>(ui.Settlement, "_settlementWarriors"), "_warriorsAmount")}, " +
                $"free boats {ExpeditionTablePanel.Text(Inspector.Get<Component>(ui.Settlement, "_settlementBoats"), "_freeBoats")}, running expeditions {Inspector.Get<UiElement>(ui.Settlement, "_expeditions").RuntimeElements.Count}");

            ui.Click("Coastal_Village");
            // The first warrior is kept before any drafting and is the one equipped, promoted and
            // sent alone later.
            WarriorController veteran = raids.Warriors[0];
            // ToArray copies the warriors before the loop, so the clicks inside it never enumerate
            // the live list.
            foreach (WarriorController warrior in raids.Warriors.ToArray())
            {
                // Each Draft clicks the first free, interactable slot of the waiting view, so one
                // slot fills per warrior.
                ui.Draft(warrior);
            }
            Console.WriteLine($"Coastal village, waiting: {Texts(ui.Waiting, "_difficulty", "_time", "_powerStatistic", "_defenceStatistic", "_winningChance")}");
            ExpeditionTablePanel.PressMainButton(ui.Waiting);
            var running = ui.View<ExpeditionTableUiExpeditionInformationRunning>();
            Console.WriteLine($"Sent: running view shown {running.gameObject.activeInHierarchy}: {Texts(running, "_time", "_powerStatistic", "_winningChance")}");
            // Called back from the running view at once, home a minute later and sent again: the quest counts both starts.
            ExpeditionTablePanel.PressMainButton(running);
            scene.PassMinutes(1);
            foreach (WarriorController warrior in raids.Warriors.ToArray())
            {
                ui.Draft(warrior);
            }
            ExpeditionTablePanel.PressMainButton(ui.Waiting);
            Console.WriteLine($"Called back and sent again: running view shown {running.gameObject.activeInHierarchy}");
            // GetChild(0) throws if the send left no boat pawn under the boats group.
            Transform boat = military.Boats.GetChild(0);
            for (int hour = 1; hour <= 2; hour++)
            {
                scene.PassMinutes(60);
                Console.WriteLine($"After {hour} h: boat pawn at {boat.position}, time left {ExpeditionTablePanel.Text(running, "_time")}");
            }
            // With the two hourly steps this makes 240 minutes after the second send.
            scene.PassMinutes(120);
            Console.WriteLine($"Returned: chest holds {Stacks(military.Chest.GetAllStacks())}");
            Console.WriteLine($"Monastery, blocked by the coastal village, unlocked: {!raids.GetExpeditionController(scene.Assets.Get<ExpeditionDefintionSO>("Monastery")).IsLocked}");

            Console.WriteLine("\n-- Taking the loot out of the chest");
            var playerInventory = scene.Player.GetElement<IInventoryObjectManager>();
            // Leather stays in the chest; the copy made by ToArray lets each stack be removed
            // while the loop runs.
            foreach (ItemStack stack in military.Chest.GetAllStacks().Where(stack => stack.Item.Name != "Leather").ToArray())
            {
                playerInventory.Add(stack.Item, stack.Amount);
                military.Chest.Remove(stack.Item, stack.Amount);
            }
            Console.WriteLine("Player holds: " + Stacks(playerInventory.GetAllStacks()));

            Console.WriteLine("\n-- In the warriors tab");
            // Index 1 is the warriors tab, following the order in which ExpeditionTablePanel
            // builds its tabs.
            ui.Tabs[1].Button.onClick.Invoke();
            ui.Select(veteran);
            // Slot 3 is the shield, the last of the panel's four equipment slots.
            ui.ClickSlot(3);
            Console.WriteLine($"{veteran.Settler.BaseInfo.Name} (level {veteran.Level}), shield slot offers: {string.Join(", ", ui.Offered)}");
            ui.Pick("Round shield");
            // The shield is cast to Item to reach its Name.
            Console.WriteLine($"Equipped {((Item)veteran.Shield).Name}: power {ui.Power.text}, defence {veteran.DefencePoints}");
            ui.Promote.onClick.Invoke();
            Console.WriteLine($"Promoted to {veteran.Rank.Name}: power {ui.Power.text}, player holds {Stacks(playerInventory.GetAllStacks())}");

            Console.WriteLine("\n-- Escape");
            // Reopens the picker on the main weapon slot, so the escape presses start with it
            // open; slot 0's activeInHierarchy stands for whether the warrior information is
            // shown.
            ui.ClickSlot(0);
            for (int press = 1; press <= 3; press++)
            {
                ui.Input.PressClosePanel();
                Console.WriteLine($"Escape {press}: picker open {ui.Picker.gameObject.activeSelf}, warrior information open {ui.Slots[0].gameObject.activeInHierarchy}, panel open {ui.Panel.IsActive}, player free {player.CurrentInteraction == null}");
            }
            // The player turns away from the table: the prompt's subcontrollers are disabled.
            player.LoseDetection();

            Console.WriteLine("\n-- Hiring a warrior into a workplace");
            var farm = new WorkplaceObjectManager(scene.CreateObject("Farm"));
            // First throws if the veteran is the only warrior left.
            WarriorController hired = raids.Warriors.First(warrior => warrior != veteran);
            farm.SettlersController.AddSettler(hired.Settler.Container.GetElement<WorkplaceAiManager>());
            Console.WriteLine($"{hired.Settler.BaseInfo.Name} works at the farm; warriors left: {string.Join(", ", raids.Warriors.Select(warrior => warrior.Settler.BaseInfo.Name))}");

            Console.WriteLine("\n-- The promoted warrior raids the fishing camp");
            // The panel is reopened after the escapes; the result of Open is not checked here.
            ui.Open();
            ui.Click("Fishing_Camp");
            ui.Draft(veteran);
            ExpeditionTablePanel.PressMainButton(ui.Waiting);
            scene.PassMinutes(120);

            Console.WriteLine($"Boats {raids.BoatsController.MaxBoats}, sectors unlocked: {string.Join(", ", raids.Sectors.Where(s => !s.IsLocked).Select(s => s.Definition.ElementName))}, " +
                $"Far Isles shown on the table: {military.Sectors["Far_Isles"].Pawns.activeSelf}");

            Console.WriteLine("\n-- The night passes (a time lapse of ten game hours)");
            // Read before the time lapse of 600 minutes, that is ten game hours.
            float powerBefore = veteran.PowerPoints;
            scene.Get<DateTimeSceneManager>().TimeLapse(600);
            // Called for the same recalculation as after loading below; the returned total is
            // discarded.
            raids.GetTotalPowerPoints();
            Console.WriteLine($"{veteran.Settler.BaseInfo.Name} trained at home: power {powerBefore} -> {veteran.PowerPoints}");

            Console.WriteLine("\n-- Collecting taxes");
            var taxes = scene.Get<TaxesSceneManager>();
            // Taxes are collected with the argument 3 before wages, taxes left and penalties are
            // printed.
            taxes.CollectTaxes(3);
            // The settlement's happiness is worked out again in the next game hour.
            scene.PassMinutes(60);
            Console.WriteLine($"Wages due {raids.WageController.GetTotalWage()}, taxes left {taxes.GetTaxes()}, penalty {raids.WageController.Penalty}");
            foreach (WarriorController warrior in raids.Warriors)
                Console.WriteLine($"{warrior.Settler.BaseInfo.Name}: unpaid {warrior.GetUnpaidWage()} for {warrior.UnpaidPeriod} period(s), happiness {scene.Get<HappinessSceneManager>().GetSettlerHappiness(warrior.Settler)}");
            Console.WriteLine($"Settlement happiness (protection): {scene.Get<HappinessSceneManager>().Happiness}");

            Console.WriteLine("\n-- Saving and loading");
            // A fixed file name under the temp folder, deleted at the end of the session.
            string file = Path.Combine(Path.GetTempPath(), "raids-example-save.json");
            scene.Get<SaveSceneManager>().Save(file);
            // The fresh scene is built from the same assets and then loads the saved file.
            var loaded = new RaidsScene(RaidsScene.FindAssets());
            loaded.Get<SaveSceneManager>().Load(file);
            // One frame passes after loading before the loaded state is read.
            PlayerLoop.Frame();
            // Power worked out again from the loaded levels, attribute points, ranks and gear.
            loaded.Raids.GetTotalPowerPoints();
            Console.WriteLine($"Loaded: {loaded.Raids.Warriors.Count} warriors ({string.Join(", ", loaded.Raids.Warriors.Select(w => $"{w.Settler.BaseInfo.Name} level {w.Level}{(w.MainWeapon == null ? "" : $" with the {w.MainWeapon.Item.Name}")}{(w.Shield == null ? "" : $" with the {((Item)w.Shield).Name}")}, power {w.PowerPoints}"))}), loot {Stacks(loaded.Raids.Rewards)}, boats {loaded.Raids.BoatsController.MaxBoats}");
            File.Delete(file);
        }
    }
}
