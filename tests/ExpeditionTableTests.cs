/*
 * Checks the military building's expedition table. It covers one player at a time at its
 * interaction, the camera and prompt, and boat pawns that travel a route while a run is out. It
 * also covers sector pawns and maps, and the loot chest that mirrors the raid rewards. Each test
 * gets its own scene from the field initialisers and the constructor, which builds the military
 * building before the test body runs. Send and Frames are shared helpers that start a Fishing_Camp
 * run and step the player loop.
 */
using System.Linq;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using UnityEngine;
using Xunit;

namespace ElleLia.VF.Raids.Tests
{
    public class ExpeditionTableTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test method, so every test starts from
        /// a newly created scene.
        /// </summary>
        private readonly RaidsScene _scene = new RaidsScene(RaidsScene.FindAssets());
        private readonly MilitaryBuilding _table;

        public ExpeditionTableTests()
        {
            _table = _scene.MilitaryBuilding;
            // Building here makes the table active for every test; before construction the table
            // is hidden, as MilitaryBuildingTests checks.
            _scene.Build("Military_Building");
        }

        /// <summary>
        /// Sends Fishing_Camp (two hours, always won by a recruit) with one warrior.
        /// </summary>
        private ExpeditionDefintionSO Send()
        {
            var raids = (RaidsSceneManager)_scene.Raids;
            // The warrior list is then passed whole, so the run takes every warrior recruited so
            // far, which is just this one unless the test recruited others.
            raids.AddWarrior(_scene.Settlers[0]);
            ExpeditionDefintionSO camp = _scene.Assets.Get<ExpeditionDefintionSO>("Fishing_Camp");
            // Asserting the start makes a refused start fail right here rather than later at a
            // position, sound or reward check.
            Assert.True(raids.StartExpedition(camp, new ExpeditionCreationParameters { Warriors = raids.Warriors.ToArray() }));
            return camp;
        }

        private static void Frames(int p_count)
        {
            // The boat test passes scene minutes and then runs frames, so the pawn has frames in
            // which to reach its new place.
            for (int i = 0; i < p_count; i++) PlayerLoop.Frame();
        }

        [Fact]
        public void InteractionIsOneAtATimeWithTheTableCameraAndItsPrompt()
        {
            var player = _scene.Get<InteractionPlayerManager>();
            var other = new InteractionPlayerManager(_scene.CreateObject("Other Player"));

            Assert.True(player.StartInteraction(_table.Manager, new RaycastHit()));
            Assert.True(_table.Manager.IsOnInteraction);
            Assert.True(_table.Camera.activeSelf);
            // The second player is refused while the first holds the table.
            Assert.False(other.StartInteraction(_table.Manager, new RaycastHit()));

            // Finishing from the table's side clears the player's current interaction and hides
            // the camera, which frees the table for the other player.
            _table.Manager.FinishInteraction();
            Assert.Null(player.CurrentInteraction);
            Assert.False(_table.Camera.activeSelf);
            Assert.True(other.StartInteraction(_table.Manager, new RaycastHit()));

            // The prompt names the table, the key of the definition's input and its action.
            player.Detect(_scene.Settlers[0], new RaycastHit());
            // Detecting a settler rather than the table leaves the first prompt text empty.
            Assert.Equal("", _scene.Ui.Prompt[0].text);
            player.Detect(_table.Manager, new RaycastHit());
            Assert.Equal(new[] { "Expedition table", "E", "Plan expeditions" }, _scene.Ui.Prompt.Select(text => text.text));
        }

        [Fact]
        public void BoatPawnsFollowTheBoatsAndSailTheRouteOutAndBackWithSounds()
        {
            // The scene starts with one boat pawn; AddBoat adds a second pawn on the table.
            Assert.Equal(1, _table.Boats.childCount);
            _scene.Raids.BoatsController.AddBoat();
            Assert.Equal(2, _table.Boats.childCount);
            // Boats are laid out in a row: the box's width plus one of spacing apart.
            Assert.True(_table.Boats.GetChild(1).localPosition == new Vector3(2, 0, 0));

            // Clearing the posted-event log makes the later sound check count only this test's
            // events.
            AK.Wwise.Event.Posted.Clear();
            Transform boat = _table.Boats.GetChild(0);
            Send();
            Assert.True(boat.position == Vector3.zero);

            // A quarter of the run is half the way out, half of it the route's end.
            _scene.PassMinutes(30);
            Frames(300);
            // Fishing_Camp takes 120 minutes, so 30 is a quarter, half the way out at (0, 0, 3.5);
            // 300 frames let the pawn settle within 0.01 of it.
            Assert.True(Vector3.Distance(boat.position, new Vector3(0, 0, 3.5f)) < 0.01f);
            _scene.PassMinutes(30);
            Frames(300);
            // At 60 of 120 minutes the pawn is at the route's end, (3, 0, 4).
            Assert.True(Vector3.Distance(boat.position, new Vector3(3, 0, 4)) < 0.01f);

            _scene.PassMinutes(60);
            Frames(30);
            // After the full 120 minutes the run is over and the pawn ends exactly at (-5, 0, 0),
            // checked without a tolerance.
            Assert.True(boat.position == new Vector3(-5, 0, 0));

            // A run stopped before its raid comes back lost.
            ExpeditionDefintionSO village = _scene.Assets.Get<ExpeditionDefintionSO>("Coastal_Village");
            // The same warrior goes out again, now back from the won camp run.
            Assert.True(_scene.Raids.StartExpedition(village, new ExpeditionCreationParameters { Warriors = _scene.Raids.Warriors.ToArray() }));
            Assert.True(_scene.Raids.StopExpedition(village));
            // Only events posted on the table object count: a start and a win for the camp, then a
            // start and a fail for the stopped village run.
            Assert.Equal(new[] { "Raid_Start", "Raid_Win", "Raid_Start", "Raid_Fail" },
                AK.Wwise.Event.Posted.Where(x => x.GameObject == _table.Table).Select(x => x.Name));
        }

        [Fact]
        public void OnlyUnlockedSectorsShowTheirPawnsAndOnlyTheLastUnlockedMapStays()
        {
            // At the start North_Coast is unlocked and Far_Isles is locked.
            Assert.True(_table.Sectors["North_Coast"].Pawns.activeSelf && _table.Sectors["North_Coast"].Map.activeSelf);
            Assert.False(_table.Sectors["Far_Isles"].Pawns.activeSelf || _table.Sectors["Far_Isles"].Map.activeSelf);

            ExpeditionSectorSO reported = null;
            // The handler keeps the sector it is given, so the test can check that the event
            // carried Far_Isles.
            _scene.Raids.OnSectorUnlocked += sector => reported = sector;
            _scene.Raids.GetSectorController(_scene.Assets.Get<ExpeditionSectorSO>("Far_Isles")).Unlock();

            Assert.Equal("Far_Isles", reported?.name);
            Assert.True(_table.Sectors["Far_Isles"].Pawns.activeSelf && _table.Sectors["Far_Isles"].Map.activeSelf);
            Assert.True(_table.Sectors["North_Coast"].Pawns.activeSelf);
            // Unlocking a later sector hides the earlier sector's map but keeps its pawns.
            Assert.False(_table.Sectors["North_Coast"].Map.activeSelf);
        }

        [Fact]
        public void LootChestHoldsTheRewardsAndTakingFromItUpdatesThem()
        {
            Send();
            // 120 minutes is the camp's whole run, so its rewards have come in.
            _scene.PassMinutes(120);

            ItemStack silver = _scene.Raids.Rewards.Single(stack => stack.Item.Scheme.name == "Item_Silver");
            // Comparing item and amount pairs in order shows the chest lists the rewards stack for
            // stack.
            Assert.Equal(_scene.Raids.Rewards.Select(stack => (stack.Item, stack.Amount)), _table.Chest.GetAllStacks().Select(stack => (stack.Item, stack.Amount)));

            int amount = silver.Amount;
            // Taking 3 from the chest lowers the matching reward stack by 3, as the next assert
            // checks.
            _table.Chest.Remove(silver.Item, 3);

            Assert.Equal(amount - 3, _scene.Raids.Rewards.Single(stack => stack.Item == silver.Item).Amount);
        }
    }
}
