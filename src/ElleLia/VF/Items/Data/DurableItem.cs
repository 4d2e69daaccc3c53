using ElleLia.Core.Statistics.Data;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// Base of the items that wear down (tools and cloth) and are equipped with stat modifiers.
    /// Durability starts at the scheme's MaxDurability and never goes below zero.
    /// </summary>
    public abstract class DurableItem : Item, IEquippableItem
    {
        public float Durability { get; internal set; }

        public Item Item => this;

        public StatModifiersReference[] StatModifiers => Scheme.Data.StatModifiers;

        protected DurableItem(ItemSchemeSO p_scheme, UlongID p_id, string p_variant) : base(p_scheme, p_id, p_variant)
        {
            Durability = p_scheme.Data.MaxDurability;
        }

        public void TakeDurability(float p_amount)
        {
            Durability = Mathf.Max(0f, Durability - p_amount);
        }
    }
}
