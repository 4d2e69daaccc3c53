using System;
using System.IO;
using System.Linq;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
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
        public static void Main()
        {
            var scene = new RaidsScene(RaidsScene.FindAssets());
            IRaidsSceneManager raids = scene.Raids;
            raids.OnWarriorAdded += warrior => Console.WriteLine($"Recruited {warrior.Settler.BaseInfo.Name}: rank {warrior.Rank.Name}, power {warrior.PowerPoints}, defence {warrior.DefencePoints}");
            raids.OnExpeditionStateChanged += expedition => Console.WriteLine($"{expedition.Definition.Name}: {expedition.State}{(expedition.IsRaided ? expedition.IsLose ? ", lost" : ", won" : "")}");
            raids.OnRewardsUpdate += () => Console.WriteLine("Loot: " + string.Join(", ", raids.Rewards.Select(stack => $"{stack.Amount} {stack.Item.Name}")));
            scene.Get<NotificationSceneManager>().OnNotificationPrinted += notification => Console.WriteLine("Notification: " + notification.Text);
            Console.WriteLine($"Settlement {scene.Get<SettlementSceneManager>().SettlementName}: {scene.Settlers.Count} settlers, sectors unlocked: {string.Join(", ", raids.Sectors.Where(s => !s.IsLocked).Select(s => s.Definition.ElementName))}");

            Console.WriteLine("\n-- Talking to the settlers");
            foreach (SettlerAiManager settler in scene.Settlers.Take(2))
            {
                scene.Talk(settler);
                Console.WriteLine($"{settler.BaseInfo.Name}: canBeRecruited() = {Lua.Run("return canBeRecruited()").AsBool}");
                if (!Lua.Run("return canBeRecruited()").AsBool)
                {
                    Console.WriteLine("Building the Barracks");
                    scene.Build("Barracks");
                    Console.WriteLine($"{settler.BaseInfo.Name}: canBeRecruited() = {Lua.Run("return canBeRecruited()").AsBool}");
                }
                Lua.Run("recruitWarrior()");
                Console.WriteLine($"{settler.BaseInfo.Name}: isWarriorRecruited() = {Lua.Run("return isWarriorRecruited()").AsBool}");
                scene.Get<InteractionPlayerManager>().CurrentInteraction.FinishInteraction();
            }

            Console.WriteLine("\n-- Equipping a warrior from the player's inventory");
            var playerInventory = scene.Player.GetElement<IInventoryObjectManager>();
            playerInventory.Add(scene.Assets.Get<ItemSchemeSO>("Item_Sword").CreateEntityInstance(scene.Scene), out ItemStack swordStack);
            WarriorController armed = raids.Warriors[0];
            float powerBefore = armed.PowerPoints;
            // As the warriors tab does on a pick: out of the player's inventory, onto the warrior, points recomputed.
            playerInventory.Remove(swordStack.Item, 1);
            armed.SetMainWeapon((ToolItem)swordStack.Item);
            raids.UpdateWarriorPowerPoints(armed);
            raids.UpdateWarriorDefencePoints(armed);
            Console.WriteLine($"{armed.Settler.BaseInfo.Name} takes the {swordStack.Item.Name}: power {powerBefore} -> {armed.PowerPoints}, swords left with the player: {playerInventory.GetItemAmount(swordStack.Item.Scheme)}");

            Console.WriteLine("\n-- Sending an expedition");
            ExpeditionDefintionSO village = scene.Assets.Get<ExpeditionDefintionSO>("Coastal_Village");
            WarriorController[] party = raids.Warriors.ToArray();
            foreach (WarriorController warrior in party) warrior.Drafted = true;
            bool started = raids.StartExpedition(village, new ExpeditionCreationParameters { Warriors = party });
            ExpeditionController expedition = raids.GetExpeditionController(village);
            Console.WriteLine($"Started: {started}, power {expedition.PowerPoints}, defence {expedition.DefencePoints}, winning chance {expedition.WinningChance}%, free boats {raids.BoatsController.GetFreeBoatsCount()}");

            Console.WriteLine("\n-- Letting game minutes pass");
            scene.PassMinutes((int)village.Time.TotalMinutes);
            foreach (WarriorController warrior in raids.Warriors)
                Console.WriteLine($"{warrior.Settler.BaseInfo.Name}: level {warrior.Level}, experience {warrior.Experience}, power {warrior.PowerPoints}");
            Console.WriteLine($"Blocked expedition unlocked: {!raids.GetExpeditionController(scene.Assets.Get<ExpeditionDefintionSO>("Monastery")).IsLocked}");

            Console.WriteLine("\n-- Collecting taxes");
            var taxes = scene.Get<TaxesSceneManager>();
            taxes.CollectTaxes(3);
            // The settlement's happiness is worked out again in the next game hour.
            scene.PassMinutes(60);
            Console.WriteLine($"Wages due {raids.WageController.GetTotalWage()}, taxes left {taxes.GetTaxes()}, penalty {raids.WageController.Penalty}");
            foreach (WarriorController warrior in raids.Warriors)
                Console.WriteLine($"{warrior.Settler.BaseInfo.Name}: unpaid {warrior.GetUnpaidWage()} for {warrior.UnpaidPeriod} period(s), happiness {scene.Get<HappinessSceneManager>().GetSettlerHappiness(warrior.Settler)}");
            Console.WriteLine($"Settlement happiness (protection): {scene.Get<HappinessSceneManager>().Happiness}");

            Console.WriteLine("\n-- Saving and loading");
            string file = Path.Combine(Path.GetTempPath(), "raids-example-save.json");
            scene.Get<SaveSceneManager>().Save(file);
            var loaded = new RaidsScene(RaidsScene.FindAssets());
            loaded.Get<SaveSceneManager>().Load(file);
            PlayerLoop.Frame();
            // Power worked out again from the loaded levels, attribute points, ranks and gear.
            loaded.Raids.GetTotalPowerPoints();
            Console.WriteLine($"Loaded: {loaded.Raids.Warriors.Count} warriors ({string.Join(", ", loaded.Raids.Warriors.Select(w => $"{w.Settler.BaseInfo.Name} level {w.Level}{(w.MainWeapon == null ? "" : $" with the {w.MainWeapon.Item.Name}")}, power {w.PowerPoints}"))}), loot {string.Join(", ", loaded.Raids.Rewards.Select(stack => $"{stack.Amount} {stack.Item.Name}"))}");
            File.Delete(file);
        }
    }
}
