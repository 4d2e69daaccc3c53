using ElleLia.Core.Statistics.Data;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    /// <summary>
    /// An item that can be equipped and changes stats while equipped.
    /// </summary>
    public interface IEquippableItem
    {
        Item Item { get; }
        Sprite Icon { get; }
        StatModifiersReference[] StatModifiers { get; }
    }
}
