using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// An item with an amount. The stack shares its Item with whoever made it; the amount is its
    /// own.
    /// </summary>
    public class ItemStack
    {
        public Item Item { get; }

        public int Amount { get; set; }

        /// <summary>
        /// The container is the scene the stack lives in; nothing in a stack depends on it.
        /// </summary>
        public ItemStack(ISceneContainer p_container, Item p_item, int p_amount)
        {
            Item = p_item;
            Amount = p_amount;
        }

        /// <summary>
        /// Slots 0 to 4 must match the reads in CreateAndLoad. Durability is written for tool and
        /// cloth items only. The database is not needed to write a stack; it is taken to match
        /// CreateAndLoad.
        /// </summary>
        public void Save(ISaveRegisterController p_register, ItemsDatabaseSO p_itemsDatabase)
        {
            p_register.SetValue(0u, Item.ID, true);
            p_register.SetValue(1u, Item.Variant, true);
            p_register.SetValue(2u, Amount, true);
            p_register.SetValue(3u, Item.Bounded, true);

            if (Item is DurableItem durableItem)
                p_register.SetValue(4u, durableItem.Durability, true);
        }

        /// <summary>
        /// Rebuilds the item under its saved ID from the scheme the ID names and passes the stack
        /// to the callback. A scheme missing from the database is logged and the callback is not
        /// called.
        /// </summary>
        public static void CreateAndLoad(ILoadRegisterController p_register, ISceneContainer p_container, ItemsDatabaseSO p_itemsDatabase, Action<ItemStack> p_onLoaded)
        {
            UlongID id = p_register.GetValue<UlongID>(0, true);

            ItemSchemeSO scheme = p_itemsDatabase.GetElementByID(id.GetUintID(), false);
            if (scheme == null)
            {
                Debug.LogError($"Failed to find item scheme for item \"{id.ToHex()}\"!");
                return;
            }

            // (uint) keeps the low 32 bits: the instance number.
            Item item = scheme.CreateEntityInstance(p_container, (uint)id.Value, p_register.GetValue<string>(1, true), false);
            item.Bounded = p_register.GetValue<bool>(3, true);

            if (item is DurableItem durableItem)
                durableItem.Durability = p_register.GetValue<float>(4, true);

            p_onLoaded(new ItemStack(p_container, item, p_register.GetValue<int>(2, true)));
        }
    }
}
