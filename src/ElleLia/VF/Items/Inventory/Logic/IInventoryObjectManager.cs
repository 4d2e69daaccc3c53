using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    /// <summary>
    /// The item stacks an object (the player, a settler, a chest) holds. p_variant matches
    /// Item.Variant; "" is the plain item.
    /// </summary>
    public interface IInventoryObjectManager : ILogicManager<IObjectContainer>
    {
        /// <summary>
        /// Raised after the contents change.
        /// </summary>
        event Action OnInventoryUpdate;

        void Add(Item p_item, int p_amount = 1);
        /// <summary>
        /// p_stack is the stack the item went into.
        /// </summary>
        void Add(Item p_item, out ItemStack p_stack);

        void Remove(Item p_item, int p_amount = 1);
        void Remove(ItemStack p_stack);
        void Remove(ItemSchemeSO p_scheme, string p_variant, int p_amount);
        void RemoveAll();

        bool HasItem(ItemSchemeSO p_scheme, string p_variant, int p_amount);
        int GetItemAmount(ItemSchemeSO p_scheme);

        /// <summary>
        /// The stack holding the item with that ID, or null.
        /// </summary>
        ItemStack GetStack(UlongID p_itemID);
        /// <summary>
        /// The first stack of the scheme, or null.
        /// </summary>
        ItemStack GetStack(ItemSchemeSO p_scheme);
        /// <summary>
        /// The stacks whose item category is one of the given ones.
        /// </summary>
        List<ItemStack> GetStacks(ItemCategorySO[] p_categories);
        List<ItemStack> GetAllStacks();
    }
}
