using ElleLia.Core.Architecture.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// One item instance of a scheme; its data (name, icon, category, value) is the scheme's.
    /// </summary>
    public class Item
    {
        private readonly ItemSchemeSO _scheme;

        /// <summary>
        /// Scheme ElementID in the high 32 bits, instance number in the low 32 bits (see
        /// ItemSchemeSO.CreateEntityInstance), so ID.GetUintID() is the scheme's ElementID.
        /// </summary>
        public UlongID ID { get; }

        public ItemSchemeSO Scheme => _scheme;

        /// <summary>
        /// Tells apart items of one scheme that must not share a stack; empty for the plain item.
        /// </summary>
        public string Variant { get; }

        /// <summary>
        /// A bound item is held by its inventory and may not be removed from it.
        /// </summary>
        public bool Bounded { get; set; }

        public string Name => _scheme.Data.Name;
        public LocalizedString LocalizedName => _scheme.Data.LocalizedName;
        public Sprite Icon => _scheme.Data.Icon;
        public ItemCategorySO ItemCategory => _scheme.Data.Category;

        internal Item(ItemSchemeSO p_scheme, UlongID p_id, string p_variant)
        {
            _scheme = p_scheme;
            ID = p_id;
            Variant = p_variant ?? "";
        }

        /// <summary>
        /// The scheme's value; wear does not change it.
        /// </summary>
        public int GetValue()
        {
            return _scheme.Data.Value;
        }
    }
}
