/*
 * Drives the expedition table's warriors tab: a warrior list, an information panel for the
 * selected warrior, and a pop-up for choosing equipment from the player's inventory. Opening the
 * tab subscribes to list selection, slot clicks and promotions. Clicking a filled slot returns its
 * item to the inventory, while clicking an empty slot opens the pop-up, and the chosen item moves
 * from the inventory onto the warrior. Each change sets the warrior's slot by category group,
 * recomputes power and defence points through the raids manager and refreshes the views;
 * two-handed weapons also take over the shield slot.
 */
using System;
using System.Linq;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiWarriorsTab : ExpeditionTableUiTabContent
    {
        #region CONST
        /// <summary>
        /// Added to the slot's y position when placing the selection pop-up: a slot at y 200 puts
        /// the pop-up at y 240.
        /// </summary>
        private const float SELECTION_WINDOW_OFFSET_Y = 40f;
        #endregion CONST
        
        #region PRIVATE_VARIABLES
        private ExpeditionTableUiWarriorInformation _informationController = null;
        private ExpeditionTableUiWarriorsList _listController = null;
        private ExpeditionTableUiWarriorEquipmentSelection _equipmentSelectionController = null;

        private ExpeditionTableUISFXCollection _sfxCollection = null;

        private Camera _currentCamera = null;
        private UiElement _uiElement = null;
        private IRaidsSceneManager _raidsManager = null;

        private IInventoryObjectManager _playerInventoryManager = null;
        private CombatSceneConfigSO _combatConfig = null;

        /// <summary>
        /// Slot being edited; EquipWarriorItem and UnequipWarriorItem read its category group to
        /// pick the warrior slot, so it must point at the right slot before either is called.
        /// </summary>
        private ExpeditionTableUiWarriorEquipment _currentEquipmentController = null;

        private TooltipController _itemInfoTooltip = null;
        private TooltipController _itemsListTooltip = null;
        #endregion PRIVATE_VARIABLES

        
        #region PUBLIC_METHODS
        /// <summary>
        /// Caches dependencies, then builds the list, information panel and equipment pop-up in
        /// that order; the tooltips and SFX collection are stored first because the sub-controllers
        /// receive them during initialization.
        /// </summary>
        internal void Initialize(UiElement p_uiElement, Core.Architecture.Data.ISceneContainer p_sceneContainer, 
            TooltipController p_itemInfoTooltip, TooltipController p_itemsListTooltip, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _uiElement = p_uiElement;
            _sfxCollection = p_sfxCollection;

            // Camera.main is read once here and later used as the object that SFX events are
            // posted on.
            _currentCamera = Camera.main;

            _raidsManager = p_sceneContainer.GetElement<IRaidsSceneManager>();
            // The inventory comes from the project's player container rather than the scene
            // container.
            _playerInventoryManager = p_sceneContainer.Project.Player.GetElement<IInventoryObjectManager>();
            _combatConfig = p_sceneContainer.GetElement<Combat.Logic.ICombatSceneManager>().Config;

            _itemInfoTooltip = p_itemInfoTooltip;
            _itemsListTooltip = p_itemsListTooltip;

            InitializeList();
            InitializeInformation();
            InitializeEquipmentSelection();
        }

        /// <summary>
        /// Requires Initialize to have run, since it calls into all three sub-controllers.
        /// </summary>
        internal void Dispose()
        {
            _informationController.Dispose();
            _listController.Dispose();
            _equipmentSelectionController.Dispose();
        }
        #endregion PUBLIC_METHODS


        #region PRIVATE_METHODS
        private void InitializeInformation()
        {
            _informationController = _uiElement.GetReference<ExpeditionTableUiWarriorInformation>(UiKeysExpedition.ROOT_WARRIOR_INFORMATION);
            _informationController.Initialize(_itemInfoTooltip, _itemsListTooltip, _playerInventoryManager, _combatConfig, _sfxCollection);
        }

        private void InitializeList()
        {
            _listController = _uiElement.GetReference<ExpeditionTableUiWarriorsList>(UiKeysExpedition.ROOT_WARRIORS_LIST);
            _listController.Initialize(_sfxCollection);
        }

        private void InitializeEquipmentSelection()
        {
            _equipmentSelectionController = _uiElement.GetReference<ExpeditionTableUiWarriorEquipmentSelection>(UiKeysExpedition.ROOT_EQUIPMENT);
            _equipmentSelectionController.Initialize(_itemInfoTooltip, _combatConfig, _sfxCollection);
        }

        /// <summary>
        /// Closes one layer per call, innermost first: the equipment pop-up, else the information
        /// panel; the item tooltip is hidden either way. Returns false only when neither was open.
        /// </summary>
        public bool TryCloseSubPanels()
        {
            _itemInfoTooltip.HideTooltip();

            if (_equipmentSelectionController.gameObject.activeSelf)
            {
                _equipmentSelectionController.Close();
                return true;
            }
            else if (_informationController.gameObject.activeInHierarchy)
            {
                _informationController.Close();
                // A promotion rebuilds the list and clears its selection while the information
                // panel stays open.
                _listController.CurrentController?.ToggleFullWarrior(false);
                _listController.ResetCurrentController();
                return true;
            }
            return false;
        }
        #endregion PRIVATE_METHODS
        
        
        #region EVENT_HANDLERS
        /// <summary>
        /// Subscribes to list selection, slot clicks and promotions, fills the list from the raids
        /// manager, and starts with the information panel closed so no warrior is shown.
        /// </summary>
        protected override void OnOpened()
        {
            _listController.OnWarriorChanged += WarriorChangedHandler;
            _listController.UpdateValues(_raidsManager.Warriors);
            
            _informationController.OnEquipmentClicked += EquipmentClickedHandler;
            _informationController.Close();
            
            _raidsManager.OnWarriorPromoted += WarriorPromotedHandler;
        }

        /// <summary>
        /// Removes the three subscriptions made in OnOpened, then hides both tooltips and the
        /// equipment pop-up.
        /// </summary>
        protected override void OnClosed()
        {
            _raidsManager.OnWarriorPromoted -= WarriorPromotedHandler;

            _listController.OnWarriorChanged -= WarriorChangedHandler;

            _informationController.OnEquipmentClicked -= EquipmentClickedHandler;

            _itemInfoTooltip.HideTooltip();
            _itemsListTooltip.HideTooltip();
            _equipmentSelectionController.Close();
        }

        /// <summary>
        /// Rebuilds the list, refreshes the promoted warrior's details, and forces an immediate
        /// layout pass so the list's content size is correct in the same frame.
        /// </summary>
        private void WarriorPromotedHandler(WarriorController p_warriorController)
        {
            _listController.UpdateValues(_raidsManager.Warriors);
            _informationController.UpdateValues(p_warriorController);
            LayoutRebuilder.ForceRebuildLayoutImmediate(_listController.Content);
        }

        /// <summary>
        /// Selecting another warrior discards the tooltips and any open pop-up before showing that
        /// warrior in the information panel.
        /// </summary>
        private void WarriorChangedHandler(ExpeditionTableUiWarrior p_warriorUiController)
        {
            _itemInfoTooltip.HideTooltip();
            _itemsListTooltip.HideTooltip();
            _equipmentSelectionController.Close();
            _informationController.gameObject.SetActive(true);

            _informationController.UpdateValues(p_warriorUiController.WarriorController);
        }

        /// <summary>
        /// Clicking a filled slot unequips it; clicking an empty slot opens the pop-up with
        /// suitable inventory items.
        /// </summary>
        private void EquipmentClickedHandler(ExpeditionTableUiWarriorEquipment p_equipmentController)
        {
            // Equipment of a warrior away on an expedition cannot be changed.
            if (_informationController.CurrentWarrior != null && _informationController.CurrentWarrior.IsOnExpedition) return;
            
            _currentEquipmentController = p_equipmentController;
            if (p_equipmentController.Item != null)
            {
                Item item = p_equipmentController.Item as Item;
                UnequipWarriorItem(_informationController.CurrentWarrior, item);
                _itemInfoTooltip.HideTooltip();
                _equipmentSelectionController.Close();

                // A two-handed weapon also fills the shield slot view, so once it is removed the
                // shield slot is reset to empty and the panel is redrawn.
                if (_combatConfig.IsCategoryTwoHanded(item.ItemCategory))
                {
                    // Switches the current slot so later calls target the shield slot.
                    _currentEquipmentController = _informationController.ShieldEquipment;
                    _currentEquipmentController.UpdateValues(null, true);
                    _informationController.UpdateValues(_informationController.CurrentWarrior);
                }
                return;
            }

            ItemCategorySO[] categories = p_equipmentController.CategoryGroup.Categories;
            
            // Only equippable stacks whose modifiers include the power or defence stat are
            // offered. The query is deferred, so Count and ToArray each evaluate it.
            var stacks = _playerInventoryManager.GetStacks(categories)
                .Where(x => x.Item is IEquippableItem y && 
                    y.StatModifiers.Any(x => x.StatID.Equals(RaidsSceneConfigSO.PowerPointsStatisticId) || x.StatID.Equals(RaidsSceneConfigSO.DefencePointsStatisticId)));
            
            // With no candidates, nothing opens and no sound plays.
            if (stacks.Count() <= 0) return;

            _sfxCollection.SlotButtonSFX?.Post(_currentCamera.gameObject);
            _equipmentSelectionController.Open(stacks.ToArray());
            // The pop-up's first child is placed above the clicked slot.
            _equipmentSelectionController.transform.GetChild(0).position = 
                new Vector2(p_equipmentController.transform.position.x, p_equipmentController.transform.position.y + SELECTION_WINDOW_OFFSET_Y);
            // Removing before adding keeps exactly one subscription across repeated opens.
            _equipmentSelectionController.OnSelected -= EquipmentSelectedHandler;
            _equipmentSelectionController.OnSelected += EquipmentSelectedHandler;
        }

        /// <summary>
        /// Equips the picked item into the slot stored by EquipmentClickedHandler.
        /// </summary>
        private void EquipmentSelectedHandler(ItemStack p_itemStack)
        {
            _equipmentSelectionController.Close();
            _itemInfoTooltip.HideTooltip();
            
            WarriorController warriorController = _informationController.CurrentWarrior;
            // A shield cannot be added while the main weapon is two-handed; the pick is ignored
            // after the pop-up closes.
            if (warriorController.MainWeapon != null && 
                _combatConfig.IsCategoryTwoHanded(warriorController.MainWeapon.Item.ItemCategory) && 
                p_itemStack.Item.ItemCategory == _combatConfig.ShieldCategory)
            {
                return;
            }

            if (!EquipWarriorItem(warriorController, p_itemStack.Item)) return;

            // Equipping a two-handed weapon moves the current slot to the shield before
            // unequipping, so the unequip clears the shield slot and returns the shield to the
            // inventory. The shield view then shows the main weapon, passed with false where
            // ordinary updates pass true.
            if (_combatConfig.IsCategoryTwoHanded(p_itemStack.Item.ItemCategory))
            {
                _currentEquipmentController = _informationController.ShieldEquipment;
                if (warriorController.Shield != null)
                {
                    UnequipWarriorItem(warriorController, warriorController.Shield.Item);
                }
                
                _currentEquipmentController.UpdateValues(warriorController.MainWeapon, false);
                _informationController.UpdateValues(warriorController);
            }
        }
        #endregion EVENT_HANDLERS

        
        #region VISUAL_METHODS
        /// <summary>
        /// Refreshes the current slot's view, then the whole information panel for the warrior.
        /// </summary>
        private void UpdateWarriorValues(WarriorController p_warriorController, IEquippableItem p_equipable)
        {
            _currentEquipmentController.UpdateValues(p_equipable, true);
            _informationController.UpdateValues(p_warriorController);
        }

        /// <summary>
        /// Maps the slot's category group onto one of four warrior setters by comparing it with the
        /// raids config; an unmatched group sets nothing. Power and defence points are recomputed
        /// after every call.
        /// </summary>
        private void UpdateWarriorEquipment(WarriorController p_warriorController, ItemCategoriesGroupSO p_categoriesGroup, IEquippableItem p_item)
        {
            RaidsSceneConfigSO config = _raidsManager.Config;
            
            if (p_categoriesGroup == config.MainWeaponGroup)
            {
                p_warriorController.SetMainWeapon(p_item);
            }
            else if (p_categoriesGroup == config.SecondWeaponGroup)
            {
                p_warriorController.SetSecondWeapon(p_item);
            }
            else if (p_categoriesGroup == config.ArmorGroup)
            {
                p_warriorController.SetArmor(p_item);
            }
            else if (p_categoriesGroup == config.ShieldGroup)
            {
                p_warriorController.SetShield(p_item);
            }
            _raidsManager.UpdateWarriorPowerPoints(p_warriorController);
            _raidsManager.UpdateWarriorDefencePoints(p_warriorController);
        }
        #endregion VISUAL_METHODS



        #region DATA_METHODS
        /// <summary>
        /// Takes one unit out of the inventory, plays the equip sound, then sets the current slot
        /// and refreshes the views; returns true on every path.
        /// </summary>
        private bool EquipWarriorItem(WarriorController p_warriorController, Item p_item)
        {
            _playerInventoryManager.Remove(p_item, 1);
            _sfxCollection.EquipButtonSFX?.Post(_currentCamera.gameObject);

            IEquippableItem equippableItem = p_item as IEquippableItem;
            
            UpdateWarriorEquipment(p_warriorController, _currentEquipmentController.CategoryGroup, equippableItem);
            UpdateWarriorValues(p_warriorController, equippableItem);
            return true;
        }
        
        /// <summary>
        /// Mirror of EquipWarriorItem: gives one unit back to the inventory and clears the current
        /// slot by passing null.
        /// </summary>
        private bool UnequipWarriorItem(WarriorController p_warriorController, Item p_item)
        {
            _playerInventoryManager.Add(p_item, 1);
            _sfxCollection.UnequipButtonSFX?.Post(_currentCamera.gameObject);
            
            UpdateWarriorEquipment(p_warriorController, _currentEquipmentController.CategoryGroup, null);
            UpdateWarriorValues(p_warriorController, null);
            return true;
        }
        #endregion DATA_METHODS
    }
}
