using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    /// <summary>
    /// What an object (a settler) has equipped, in slots, from its own inventory.
    /// </summary>
    public interface IEquipmentObjectManager : ILogicManager<IObjectContainer>
    {
        /// <summary>
        /// The inventory the equipped items come from.
        /// </summary>
        IInventoryObjectManager Inventory { get; }

        ItemCategoriesDatabaseSO CategoriesDatabase { get; }

        /// <summary>
        /// Equips the item from the inventory into the slot its category goes to.
        /// </summary>
        void Equip(Item p_item);
        void UnEquip(Item p_item);
        void UnEquip(EquipmentSlot p_slot);

        EquipmentSlot GetSecondHandSlot();

        /// <summary>
        /// Equips the stack into the given slot, whatever slot its category would pick.
        /// </summary>
        void ForceEquipToSlot(ItemStack p_stack, ItemCategorySO p_category, EquipmentSlot p_slot);
    }
}
