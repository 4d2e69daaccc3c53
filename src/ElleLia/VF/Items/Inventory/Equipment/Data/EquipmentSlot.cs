using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Equipment.Data
{
    /// <summary>
    /// A place of an equipment (main hand, second hand ...) holding at most one equipped stack.
    /// </summary>
    public class EquipmentSlot
    {
        /// <summary>
        /// The equipped stack; null when the slot is empty.
        /// </summary>
        public ItemStack Stack { get; set; }
    }
}
