using System;
using System.IO;
using System.Linq;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Example;
using ElleLia.VF.Raids.Logic;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using Xunit;

// The engine stand-in and the dialogue's Lua registry are shared by every scene, as in one game.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElleLia.VF.Raids.Tests
{
    /// <summary>
    /// Loads test assets through the engine stand-in's asset loader, from JSON written to a
    /// temporary folder.
    /// </summary>
    internal static class TestAssets
    {
        public static AssetLoader Load(params string[] p_assetsJson)
        {
            string folder = Path.Combine(Path.GetTempPath(), "raids-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            for (int i = 0; i < p_assetsJson.Length; i++)
            {
                File.WriteAllText(Path.Combine(folder, i + ".json"), p_assetsJson[i]);
            }
            AssetLoader assets = AssetLoader.LoadAll(folder);
            Directory.Delete(folder, true);
            return assets;
        }

        /// <summary>
        /// The raids scene with the Barracks and the Military_Building built and the first settlers
        /// recruited through the dialogue.
        /// </summary>
        public static RaidsScene SceneWithWarriors(int p_warriors)
        {
            var scene = new RaidsScene(RaidsScene.FindAssets());
            scene.Build("Barracks");
            scene.Build("Military_Building");
            foreach (var settler in scene.Settlers.Take(p_warriors))
            {
                scene.Talk(settler);
                Lua.Run("recruitWarrior()");
                scene.Get<InteractionPlayerManager>().CurrentInteraction.FinishInteraction();
            }
            return scene;
        }

        /// <summary>
        /// Sends the warriors on the expedition, as the send button does, and returns it.
        /// </summary>
        public static ExpeditionController Send(RaidsScene p_scene, string p_expedition, params WarriorController[] p_warriors)
        {
            var definition = p_scene.Assets.Get<ExpeditionDefintionSO>(p_expedition);
            foreach (WarriorController warrior in p_warriors) warrior.Drafted = true;
            p_scene.Raids.StartExpedition(definition, new ExpeditionCreationParameters { Warriors = p_warriors });
            return p_scene.Raids.GetExpeditionController(definition);
        }

        public static string Asset(string p_type, string p_name, string p_fields) =>
            $"{{\"type\":\"{p_type}\",\"name\":\"{p_name}\",\"fields\":{p_fields}}}";

        public static string Item(string p_name, uint p_id) =>
            Asset("ElleLia.VF.Items.Data.ItemSchemeSO", p_name, $"{{\"_elementID\":{p_id}}}");

        /// <summary>
        /// A reward entry with a fixed amount.
        /// </summary>
        public static string Reward(string p_item, int p_amount) =>
            $"{{\"_itemScheme\":\"{p_item}\",\"_amount\":{p_amount},\"_isConstAmount\":true}}";
    }
}
