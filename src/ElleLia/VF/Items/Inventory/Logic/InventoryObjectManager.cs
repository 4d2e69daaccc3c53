using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Items.Inventory.Logic
{
    /// <summary>
    /// The item stacks an object (the player, a settler, a chest) holds, in the order they came.
    /// Stackable items of one scheme and variant share one stack; a non-stackable item gets a
    /// stack of its own with amount 1. Bound items are never taken out (plainest rule), except by
    /// RemoveAll. OnInventoryUpdate is raised after every call that changed the contents, except
    /// Load. The inventory joins the scene's InventoriesSceneManager, which saves it.
    /// </summary>
    public class InventoryObjectManager : LogicManager<IObjectContainer>, IInventoryObjectManager
    {
        private readonly List<ItemStack> _stacks = new List<ItemStack>();

        public event Action OnInventoryUpdate;

        public InventoryObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }

        public void InitializeElement()
        {
            Container.Scene.GetElement<InventoriesSceneManager>(true).AddInventory(this);
        }

        public void DisposeElement()
        {
            Container.Scene.GetElement<InventoriesSceneManager>(true).RemoveInventory(this);
        }

        /// <summary>
        /// Slot 0: the runtime registers the stacks are saved in, in order.
        /// </summary>
        internal void Save(ISaveRegisterController p_register, ItemsDatabaseSO p_itemsDatabase)
        {
            Guid[] stackRegisterIds = new Guid[_stacks.Count];
            for (int i = 0; i < _stacks.Count; i++)
            {
                ItemStack stack = _stacks[i];

                stackRegisterIds[i] = p_register.CreateRuntimeRegister("451e793c-5952-4aeb-a1de-0c97e9f911ef");
                p_register.SubscribeRuntimeRegisterSaveCallback(stackRegisterIds[i], register => stack.Save(register, p_itemsDatabase));
            }

            p_register.SetValue(0u, stackRegisterIds, true);
        }

        /// <summary>
        /// Replaces the contents with the saved stacks. OnInventoryUpdate is not raised: a load
        /// builds a fresh scene, and the loot chest's contents are rebuilt from the raids rewards
        /// after it.
        /// </summary>
        internal void Load(ILoadRegisterController p_register, ItemsDatabaseSO p_itemsDatabase)
        {
            _stacks.Clear();

            foreach (Guid stackRegisterId in p_register.GetValue<Guid[]>(0u, true))
            {
                p_register.SubscribeRuntimeRegisterLoadCallback(stackRegisterId, register => ItemStack.CreateAndLoad(register, Container.Scene, p_itemsDatabase, _stacks.Add));
            }
        }

        #region Add
        public void Add(Item p_item, int p_amount = 1)
        {
            if (p_amount <= 0)
                return;

            AddToStacks(p_item, p_amount);
            OnInventoryUpdate?.Invoke();
        }

        public void Add(Item p_item, out ItemStack p_stack)
        {
            p_stack = AddToStacks(p_item, 1);
            OnInventoryUpdate?.Invoke();
        }

        /// <summary>
        /// Returns the stack the item went into. Non-stackable: the item gets its own stack of 1
        /// and every further unit is a new instance of its scheme and variant with a stack of 1
        /// (a non-stackable item never holds more than one).
        /// </summary>
        private ItemStack AddToStacks(Item p_item, int p_amount)
        {
            if (p_item.Scheme.Data.CanBeStacked)
            {
                ItemStack stack = FindStack(p_item.Scheme, p_item.Variant);
                if (stack != null)
                {
                    stack.Amount += p_amount;
                    return stack;
                }

                stack = new ItemStack(Container.Scene, p_item, p_amount);
                _stacks.Add(stack);
                return stack;
            }

            ItemStack first = new ItemStack(Container.Scene, p_item, 1);
            _stacks.Add(first);

            for (int i = 1; i < p_amount; i++)
            {
                Item copy = p_item.Scheme.CreateEntityInstance(Container.Scene, 0, p_item.Variant, true);
                _stacks.Add(new ItemStack(Container.Scene, copy, 1));
            }

            return first;
        }
        #endregion

        #region Remove
        /// <summary>
        /// Takes the amount from the stack holding this item; what that stack lacks (or all of it,
        /// when no stack holds this very item) comes from other stacks of its scheme and variant.
        /// </summary>
        public void Remove(Item p_item, int p_amount = 1)
        {
            int left = p_amount;

            ItemStack own = GetStack(p_item.ID);
            if (own != null)
                left -= Take(own, left);

            left -= TakeFromScheme(p_item.Scheme, p_item.Variant, left);

            if (left != p_amount)
                OnInventoryUpdate?.Invoke();
        }

        /// <summary>
        /// Takes the whole stack out.
        /// </summary>
        public void Remove(ItemStack p_stack)
        {
            if (!_stacks.Contains(p_stack))
                return;

            if (Take(p_stack, p_stack.Amount) > 0)
                OnInventoryUpdate?.Invoke();
        }

        public void Remove(ItemSchemeSO p_scheme, string p_variant, int p_amount)
        {
            if (TakeFromScheme(p_scheme, p_variant, p_amount) > 0)
                OnInventoryUpdate?.Invoke();
        }

        /// <summary>
        /// Empties the inventory, bound items too: it is the reset a rebuild of the contents uses
        /// (the loot chest).
        /// </summary>
        public void RemoveAll()
        {
            if (_stacks.Count == 0)
                return;

            _stacks.Clear();
            OnInventoryUpdate?.Invoke();
        }

        /// <summary>
        /// Takes up to p_amount from the stacks of the scheme and variant, first stacks first;
        /// returns how many were taken.
        /// </summary>
        private int TakeFromScheme(ItemSchemeSO p_scheme, string p_variant, int p_amount)
        {
            int taken = 0;

            foreach (ItemStack stack in _stacks.ToArray())
            {
                if (taken >= p_amount)
                    break;
                if (!IsOf(stack, p_scheme, p_variant))
                    continue;

                taken += Take(stack, p_amount - taken);
            }

            return taken;
        }

        /// <summary>
        /// Takes up to p_amount from the stack and drops the stack once empty; a bound item gives
        /// nothing. Returns how many were taken.
        /// </summary>
        private int Take(ItemStack p_stack, int p_amount)
        {
            if (p_amount <= 0 || p_stack.Item.Bounded)
                return 0;

            int taken = Math.Min(p_amount, p_stack.Amount);
            p_stack.Amount -= taken;

            if (p_stack.Amount <= 0)
                _stacks.Remove(p_stack);

            return taken;
        }
        #endregion

        #region Queries
        /// <summary>
        /// Counts the held items of the scheme and variant that can be taken: bound ones are left
        /// out, as Take leaves them.
        /// </summary>
        public bool HasItem(ItemSchemeSO p_scheme, string p_variant, int p_amount)
        {
            int amount = 0;
            foreach (ItemStack stack in _stacks)
            {
                if (IsOf(stack, p_scheme, p_variant) && !stack.Item.Bounded)
                    amount += stack.Amount;
            }

            return amount >= p_amount;
        }

        /// <summary>
        /// Every variant of the scheme counts.
        /// </summary>
        public int GetItemAmount(ItemSchemeSO p_scheme)
        {
            int amount = 0;
            foreach (ItemStack stack in _stacks)
            {
                if (stack.Item.Scheme == p_scheme)
                    amount += stack.Amount;
            }

            return amount;
        }

        public ItemStack GetStack(UlongID p_itemID)
        {
            foreach (ItemStack stack in _stacks)
            {
                if (stack.Item.ID == p_itemID)
                    return stack;
            }

            return null;
        }

        public ItemStack GetStack(ItemSchemeSO p_scheme)
        {
            foreach (ItemStack stack in _stacks)
            {
                if (stack.Item.Scheme == p_scheme)
                    return stack;
            }

            return null;
        }

        public List<ItemStack> GetStacks(ItemCategorySO[] p_categories)
        {
            List<ItemStack> found = new List<ItemStack>();
            foreach (ItemStack stack in _stacks)
            {
                if (Array.IndexOf(p_categories, stack.Item.ItemCategory) >= 0)
                    found.Add(stack);
            }

            return found;
        }

        /// <summary>
        /// A new list of the held stacks (the stacks themselves are the inventory's).
        /// </summary>
        public List<ItemStack> GetAllStacks()
        {
            return new List<ItemStack>(_stacks);
        }

        private ItemStack FindStack(ItemSchemeSO p_scheme, string p_variant)
        {
            foreach (ItemStack stack in _stacks)
            {
                if (IsOf(stack, p_scheme, p_variant))
                    return stack;
            }

            return null;
        }

        private static bool IsOf(ItemStack p_stack, ItemSchemeSO p_scheme, string p_variant)
        {
            return p_stack.Item.Scheme == p_scheme && p_stack.Item.Variant == (p_variant ?? "");
        }
        #endregion
    }
}
