/*
 * Saves a scene with returned and running expeditions, worn weapons, wages and taxes, then loads
 * it into a new scene. State builds a string from every warrior, sector, expedition, boat, reward
 * and the wage penalty, and the two scenes are compared through it. Equal strings mean the raids
 * state came back whole. The file then checks that a promotion acts the same in both scenes, that
 * a loaded run goes on to its return, and that a cancelled run stays cancelled after loading.
 */
using System.IO;
using System.Linq;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Logic;
using PixelCrushers.DialogueSystem;
using Xunit;
using static ElleLia.VF.Raids.Tests.TestAssets;

namespace ElleLia.VF.Raids.Tests
{
    public class SaveLoadTests
    {
        private static object State(RaidsScene p_scene)
        {
            IRaidsSceneManager raids = p_scene.Raids;
            // Recomputed from level, attribute points, rank and gear.
            raids.GetTotalPowerPoints();
            // An anonymous object's ToString lists each property with its value, so comparing the
            // strings compares every field below.
            return new
            {
                Minutes = p_scene.Get<DateTimeSceneManager>().Day.TotalGameMinutes,
                Warriors = string.Join("; ", raids.Warriors.Select(w => $"{w.Settler.BaseInfo.Name} {w.Rank.name} {w.Level} {w.Experience} {w.PowerPoints} {w.DefencePoints} {w.IsOnExpedition} {w.BecomingWarriorMinute} {w.MainWeapon?.Item.Name}"
                    + $" {(w.SecondWeapon as DurableItem)?.Durability} {w.GetUnpaidWage()} {w.UnpaidPeriod} {w.WagePayFactor}")),
                Sectors = string.Join("; ", raids.Sectors.Select(s => $"{s.Definition.name} {s.IsLocked}: " + string.Join(", ",
                    s.Expeditions.Select(e => $"{e.Definition.name} {e.State} {e.IsLocked} {e.IsRaided} {e.IsLose} {e.Time} {e.Progress} {e.PowerPoints} {e.WinningChance} {e.Warriors?.Length ?? 0}")))),
                Boats = string.Join(", ", raids.BoatsController.Boats.Select(b => b.Expedition?.Definition.name)),
                Rewards = string.Join(", ", raids.Rewards.Select(r => $"{r.Amount} {r.Item.Name}")),
                raids.WageController.Penalty,
            };
        }

        [Fact]
        public void TheWholeRaidsStateComesBackFromTheSaveFile()
        {
            RaidsScene scene = SceneWithWarriors(3);
            // Ten periods at home make attribute level 1; the first warrior carries a sword and a
            // training sword, which the run wears.
            scene.Get<DateTimeSceneManager>().TimeLapse(600);
            scene.Raids.Warriors[0].SetMainWeapon((ToolItem)scene.Assets.Get<ItemSchemeSO>("Item_Sword").CreateEntityInstance(scene.Scene));
            scene.Raids.Warriors[0].SetSecondWeapon((ToolItem)scene.Assets.Get<ItemSchemeSO>("Item_Training_Sword").CreateEntityInstance(scene.Scene));
            Send(scene, "Coastal_Village", scene.Raids.Warriors[0], scene.Raids.Warriors[1]);
            // 240 minutes brings the village run home.
            scene.PassMinutes(240);
            Send(scene, "Fishing_Camp", scene.Raids.Warriors[2]);
            // 90 of the camp's 120 minutes pass, leaving 30 minutes and progress 0.75.
            scene.PassMinutes(90);
            scene.Get<TaxesSceneManager>().CollectTaxes(1);
            string file = Path.GetTempFileName();

            scene.Get<SaveSceneManager>().Save(file);
            var loaded = new RaidsScene(RaidsScene.FindAssets());
            loaded.Get<SaveSceneManager>().Load(file);
            // The temp file is deleted once the load has read it.
            File.Delete(file);

            // Each State call recomputes the points first, so both sides are compared after the
            // same recomputation.
            Assert.Equal(State(scene).ToString(), State(loaded).ToString());
            // The fields read: Running, not locked, raided, not lost, 30 minutes left, progress
            // 0.75.
            Assert.Contains("Fishing_Camp Running False True False 30 0.75", State(loaded).ToString());
            // The Barracks is built again, so recruiting stays open.
            Assert.True(Lua.Run("return canBeRecruited()").AsBool);

            // A loaded warrior's promotion recomputes its points and re-sorts, as before the save.
            foreach (RaidsScene each in new[] { scene, loaded })
                each.Raids.Warriors[0].Promote(each.Assets.Get<WarriorRankSO>("Rank_Warrior"));
            Assert.Equal(State(scene).ToString(), State(loaded).ToString());

            // The loaded run goes on: its warrior comes back when its time is up, with the notice.
            int returns = 0;
            // Every printed notification counts, so the single one expected is the return notice.
            loaded.Get<NotificationSceneManager>().OnNotificationPrinted += _ => returns++;
            loaded.PassMinutes(30);
            ExpeditionController camp = loaded.Raids.GetExpeditionController(loaded.Assets.Get<ExpeditionDefintionSO>("Fishing_Camp"));
            // With its time up, the camp is resetting and no warrior is still away.
            Assert.True(camp.IsResetting);
            Assert.False(loaded.Raids.Warriors.Any(warrior => warrior.IsOnExpedition));
            Assert.Equal(1, returns);
        }

        [Fact]
        public void ACancelledRunStaysCancelledAcrossASave()
        {
            RaidsScene scene = SceneWithWarriors(1);
            Send(scene, "Coastal_Village", scene.Raids.Warriors[0]);
            scene.PassMinutes(60);
            // The run is cancelled 60 minutes into the village's 240.
            Assert.True(scene.Raids.CancelExpedition(scene.Assets.Get<ExpeditionDefintionSO>("Coastal_Village")));

            RaidsScene loaded = QuestNodeTests.SaveAndLoad(scene);
            var village = loaded.Assets.Get<ExpeditionDefintionSO>("Coastal_Village");

            // Refused again, and the 60 minutes back have no raid on the way.
            Assert.False(loaded.Raids.CancelExpedition(village));
            loaded.PassMinutes(60);
            // After the 60 minutes back, the expedition is waiting again and was never raided.
            Assert.True(loaded.Raids.GetExpeditionController(village).IsWaiting);
            Assert.False(loaded.Raids.GetExpeditionController(village).IsRaided);
        }
    }
}
