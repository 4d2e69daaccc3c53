using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Items.Inventory.Logic
{
    /// <summary>
    /// Saves the inventories of the scene's objects in the register the reference names: slot 0
    /// holds, by the object's guid, the runtime register its inventory is saved in. An inventory
    /// joins when it is initialized and leaves when disposed. The host creates this manager
    /// before the systems that read inventories while loading (the raids module finds its
    /// warriors' gear in them), so its load callback runs first.
    /// </summary>
    public class InventoriesSceneManager : SavedSceneManager
    {
        private readonly List<InventoryObjectManager> _inventories = new List<InventoryObjectManager>();

        public InventoriesSceneManager(ISceneContainer p_container, SaveContainerElementRefSO p_saveReference) : base(p_container, p_saveReference)
        {
        }

        internal void AddInventory(InventoryObjectManager p_inventory)
        {
            _inventories.Add(p_inventory);
        }

        internal void RemoveInventory(InventoryObjectManager p_inventory)
        {
            _inventories.Remove(p_inventory);
        }

        protected override void Save(ISaveRegisterController p_register)
        {
            ItemsDatabaseSO itemsDatabase = Container.Project.Databases.GetElement<ItemsDatabaseSO>(true);

            p_register.RemoveAllRuntimeElements();

            Dictionary<Guid, Guid> inventoryRegisterIds = new Dictionary<Guid, Guid>();
            foreach (InventoryObjectManager inventory in _inventories)
            {
                Guid inventoryRegisterId = p_register.CreateRuntimeRegister("0fd6823b-9a47-4179-b62b-02f09ad2c6e4");
                inventoryRegisterIds[inventory.Container.Guid] = inventoryRegisterId;

                p_register.SubscribeRuntimeRegisterSaveCallback(inventoryRegisterId, register => inventory.Save(register, itemsDatabase));
            }

            p_register.SetValue(0u, inventoryRegisterIds, true);
        }

        protected override void Load(ILoadRegisterController p_register)
        {
            ItemsDatabaseSO itemsDatabase = Container.Project.Databases.GetElement<ItemsDatabaseSO>(true);

            foreach ((Guid objectGuid, Guid inventoryRegisterId) in p_register.GetValue<Dictionary<Guid, Guid>>(0u, true))
            {
                InventoryObjectManager inventory = _inventories.Find(element => element.Container.Guid == objectGuid);
                if (inventory == null)
                {
                    Debug.LogError($"Failed to get the inventory of object \"{objectGuid}\"!");
                    continue;
                }

                p_register.SubscribeRuntimeRegisterLoadCallback(inventoryRegisterId, register => inventory.Load(register, itemsDatabase));
            }
        }
    }
}
