using System;
using System.IO;
using UnityEngine;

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
