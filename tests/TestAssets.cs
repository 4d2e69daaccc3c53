using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ElleLia.Core.UI.Data;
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
        /// The raids scene with the Barracks built and the first settlers recruited through the
        /// dialogue.
        /// </summary>
        public static RaidsScene SceneWithWarriors(int p_warriors)
        {
            var scene = new RaidsScene(RaidsScene.FindAssets());
            scene.Build("Barracks");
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

        /// <summary>
        /// Sets a serialized field, as editing the asset in the inspector would.
        /// </summary>
        public static void SetField(object p_target, string p_field, object p_value)
        {
            for (Type type = p_target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field == null) continue;
                field.SetValue(p_target, p_value);
                return;
            }
            throw new MissingFieldException(p_target.GetType().Name, p_field);
        }

        /// <summary>
        /// Sets serialized fields from name and value pairs, as the inspector would.
        /// </summary>
        public static T Set<T>(T p_target, params object[] p_fields)
        {
            for (int i = 0; i < p_fields.Length; i += 2) SetField(p_target, (string)p_fields[i], p_fields[i + 1]);
            return p_target;
        }

        /// <summary>
        /// A UiElement on the transform holding the references given as name and target pairs.
        /// </summary>
        public static UiElement Element(Transform p_transform, params object[] p_references) =>
            Set(new UiElement(), "_transform", p_transform, "_references", p_references.Chunk(2)
                .Select(x => Set(new UiElementReference(), "_name", x[0], "_target", x[1])).ToArray());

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
