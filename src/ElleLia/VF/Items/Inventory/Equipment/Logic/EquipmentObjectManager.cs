using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Equipment.Logic
{
    /// <summary>
    /// What an object (a settler) has equipped, from the inventory of the same container.
    /// Slots (plainest rule): one per category of the categories database, which Equip fills by
    /// the item's category, plus one second-hand slot, filled only by ForceEquipToSlot. A slot
    /// holds a stack of the inventory; equipping into a filled slot replaces what it held, and
    /// the replaced stack stays in the inventory. An item whose category the database does not
    /// list cannot be equipped.
    /// </summary>
    public class EquipmentObjectManager : LogicManager<IObjectContainer>, IEquipmentObjectManager
    {
        private readonly Dictionary<ItemCategorySO, EquipmentSlot> _categorySlots = new Dictionary<ItemCategorySO, EquipmentSlot>();
        private readonly EquipmentSlot _secondHandSlot = new EquipmentSlot();

        public IInventoryObjectManager Inventory { get; private set; }

        public ItemCategoriesDatabaseSO CategoriesDatabase { get; }

        public EquipmentObjectManager(IObjectContainer p_container) : base(p_container)
        {
            CategoriesDatabase = Container.Scene.Project.Databases.GetElement<ItemCategoriesDatabaseSO>(true);

            foreach (ItemCategorySO category in CategoriesDatabase.Elements)
            {
                if (category != null)
                    _categorySlots[category] = new EquipmentSlot();
            }
        }

        /// <summary>
        /// The inventory is looked up here, once every manager of the container is registered.
        /// </summary>
        public void InitializeElement()
        {
            Inventory = Container.GetElement<IInventoryObjectManager>(true);
        }

        public void DisposeElement()
        {
        }

        /// <summary>
        /// Puts the inventory's stack holding the item into the slot of the item's category. A
        /// stackable item's stack is the one of its scheme and variant.
        /// </summary>
        public void Equip(Item p_item)
        {
            ItemStack stack = FindInventoryStack(p_item);
            if (stack == null)
            {
                Debug.LogError($"Cannot equip item \"{p_item.ID.ToHex()}\": it is not in the inventory!");
                return;
            }

            ItemCategorySO category = CategoriesDatabase.GetCategoryByItem(p_item);
            if (category == null)
            {
                Debug.LogError($"Cannot equip item \"{p_item.ID.ToHex()}\": its category is not in the categories database!");
                return;
            }

            _categorySlots[category].Stack = stack;
        }

        /// <summary>
        /// Empties the first slot holding the item, category slots before the second-hand slot.
        /// The item stays in the inventory.
        /// </summary>
        public void UnEquip(Item p_item)
        {
            foreach (EquipmentSlot slot in _categorySlots.Values)
            {
                if (Holds(slot, p_item))
                {
                    slot.Stack = null;
                    return;
                }
            }

            if (Holds(_secondHandSlot, p_item))
                _secondHandSlot.Stack = null;
        }

        public void UnEquip(EquipmentSlot p_slot)
        {
            p_slot.Stack = null;
        }

        public EquipmentSlot GetSecondHandSlot()
        {
            return _secondHandSlot;
        }

        /// <summary>
        /// p_category is the category the stack is equipped as; as in Equip, a null one (not in
        /// the categories database) equips nothing.
        /// </summary>
        public void ForceEquipToSlot(ItemStack p_stack, ItemCategorySO p_category, EquipmentSlot p_slot)
        {
            if (p_category == null)
            {
                Debug.LogError($"Cannot equip item \"{p_stack.Item.ID.ToHex()}\": its category is not in the categories database!");
                return;
            }

            p_slot.Stack = p_stack;
        }

        private ItemStack FindInventoryStack(Item p_item)
        {
            ItemStack stack = Inventory.GetStack(p_item.ID);
            if (stack != null || !p_item.Scheme.Data.CanBeStacked)
                return stack;

            foreach (ItemStack candidate in Inventory.GetAllStacks())
            {
                if (IsSameStackable(candidate.Item, p_item))
                    return candidate;
            }

            return null;
        }

        /// <summary>
        /// A slot holds the item when its stack's item is that item or, for stackable items, of
        /// the same scheme and variant (the stack stands for all of them).
        /// </summary>
        private static bool Holds(EquipmentSlot p_slot, Item p_item)
        {
            if (p_slot.Stack == null)
                return false;

            return p_slot.Stack.Item.ID == p_item.ID || IsSameStackable(p_slot.Stack.Item, p_item);
        }

        private static bool IsSameStackable(Item p_held, Item p_item)
        {
            return p_item.Scheme.Data.CanBeStacked && p_held.Scheme == p_item.Scheme && p_held.Variant == p_item.Variant;
        }
    }
}
