/*
 * Shows one warrior's details on the expedition table: rank icon, name, power and defence, level,
 * experience, four equipment slots and a promote button. Initialize must run first. It stores the
 * tooltips, inventory, combat config and sounds, looks up the rank database, and hooks each slot's
 * hover and click events; Dispose removes the hover hooks and slot clicks. UpdateValues fills the
 * panel from a WarriorController and keeps it as CurrentWarrior, which the promote handlers read.
 * Hovering a slot shows that item's stats in one tooltip, and hovering promote lists the required
 * items in another, coloured by whether the inventory holds enough.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Combat.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Items.Presentation;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.UI.Presentation;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiWarriorInformation : MonoBehaviour
    {
        /// <summary>
        /// Both IDs are copied from the raids scene config, and GetStatisticValue uses them to pick
        /// the power and defence modifiers shown in the item tooltip.
        /// </summary>
        public static readonly UintID PowerPointsStatisticId = RaidsSceneConfigSO.PowerPointsStatisticId;
        public static readonly UintID DefencePointsStatisticId = RaidsSceneConfigSO.DefencePointsStatisticId;

        [SerializeField]
        private Image _icon = null;
        [SerializeField]
        private TextMeshProUGUI _name = null;
        [SerializeField]
        private TextMeshProUGUI _powerPoints = null;
        [SerializeField]
        private TextMeshProUGUI _defencePoints = null;
        [SerializeField]
        private TextMeshProUGUI _level = null;
        [SerializeField]
        private TextMeshProUGUI _experienceValue = null;
        [SerializeField]
        private Slider _experienceSlider = null;
        [SerializeField]
        private Button _promoteButton = null;
        /// <summary>
        /// Slots are addressed by index: 0 main weapon, 1 second weapon, 2 armor, 3 shield.
        /// UpdateEquipmentValues and ShieldEquipment need at least four entries.
        /// </summary>
        [SerializeField]
        private ExpeditionTableUiWarriorEquipment[] _equipment = null;
        [SerializeField]
        private Transform _statusesGroup = null;
        [SerializeField]
        private GameObject _statusPrefab = null;
        [SerializeField]
        private LocalizedString _titleString = null;

        private WarriorRankDatabaseSO _warriorRanksDatabase;
        private IInventoryObjectManager _playerInventoryManager;
        private TooltipController _itemInfoTooltip, _itemsListTooltip;
        private TooltipEventPublisher _tooltipEventPublisher;
        private CombatSceneConfigSO _combatConfig;
        private ExpeditionTableUISFXCollection _sfxCollection;
        private Camera _currentCamera;

        /// <summary>
        /// Holds the exact delegate subscribed for each slot so Dispose can remove that same
        /// instance; a newly built lambda would not match, and the handler would stay attached.
        /// </summary>
        private readonly Dictionary<ExpeditionTableUiWarriorEquipment, Action<bool>> _toggleTooltipActions = new();

        internal ExpeditionTableUiWarriorEquipment ShieldEquipment => _equipment[3];

        internal WarriorController CurrentWarrior { get; private set; }

        /// <summary>
        /// Raised with the clicked slot after the item tooltip is hidden.
        /// </summary>
        internal Action<ExpeditionTableUiWarriorEquipment> OnEquipmentClicked;

        internal void Initialize(TooltipController p_itemInfoTooltip, TooltipController p_itemsListTooltip, IInventoryObjectManager p_playerInventory, CombatSceneConfigSO p_combatConfig, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _itemInfoTooltip = p_itemInfoTooltip;
            _itemsListTooltip = p_itemsListTooltip;
            _playerInventoryManager = p_playerInventory;
            _combatConfig = p_combatConfig;
            _sfxCollection = p_sfxCollection;

            _currentCamera = Camera.main;
            // The rank database is reached through the inventory's container chain, so
            // p_playerInventory must already belong to a scene and project. The database is used
            // later to find the next rank on promotion.
            _warriorRanksDatabase = p_playerInventory.Container.Scene.Project.Databases.GetElement<WarriorRankDatabaseSO>(true);

            foreach (ExpeditionTableUiWarriorEquipment equipment in _equipment)
            {
                // The lambda captures this iteration's slot and reads equipment.Item when the
                // hover fires, so it shows the item the slot holds at that moment, not at
                // Initialize.
                Action<bool> toggleTooltipAction = flag => ToggleTooltip(flag, equipment.Item);
                _toggleTooltipActions[equipment] = toggleTooltipAction;
                // Each slot button needs a TooltipEventPublisher component. One delegate is
                // registered for both over and exit, and its flag tells the two apart.
                TooltipEventPublisher publisher = equipment.Button.gameObject.GetComponent<TooltipEventPublisher>();
                publisher.OnMouseOver += toggleTooltipAction;
                publisher.OnMouseExit += toggleTooltipAction;
                equipment.Button.onClick.AddListener(() => EquipmentClickedHandler(equipment));
            }

            _promoteButton.onClick.AddListener(() => PromoteClickedHandler());

            // The promote button's publisher is kept in a field so Dispose can unsubscribe from
            // the same object.
            _tooltipEventPublisher = _promoteButton.GetComponent<TooltipEventPublisher>();
            _tooltipEventPublisher.OnMouseOver += TooltipMouseHandler;
            _tooltipEventPublisher.OnMouseExit += TooltipMouseHandler;
        }

        internal void Dispose()
        {
            foreach (ExpeditionTableUiWarriorEquipment equipment in _equipment)
            {
                TooltipEventPublisher publisher = equipment.Button.gameObject.GetComponent<TooltipEventPublisher>();
                // Each slot's own delegate from Initialize is unsubscribed.
                publisher.OnMouseOver -= _toggleTooltipActions[equipment];
                publisher.OnMouseExit -= _toggleTooltipActions[equipment];
                equipment.Button.onClick.RemoveAllListeners();
            }

            _itemInfoTooltip.HideTooltip();
            _itemsListTooltip.HideTooltip();

            _tooltipEventPublisher.OnMouseOver -= TooltipMouseHandler;
            _tooltipEventPublisher.OnMouseExit -= TooltipMouseHandler;
        }

        internal void Close()
        {
            gameObject.SetActive(false);
            _itemsListTooltip.HideTooltip();
        }

        internal void UpdateValues(WarriorController p_warriorController)
        {
            // Stored before any field is filled, so the promote handlers, which read
            // CurrentWarrior, act on the warrior now on screen.
            CurrentWarrior = p_warriorController;

            _icon.sprite = CurrentWarrior.Rank.Icon;
            _name.text = CurrentWarrior.Settler.BaseInfo.Name;

            // Two decimals are always shown, e.g. 12.5 becomes "12.50".
            _powerPoints.text = string.Format("{0:0.00}", CurrentWarrior.PowerPoints);
            _defencePoints.text = string.Format("{0:0.00}", CurrentWarrior.DefencePoints);

            _level.text = string.Format("{0}", CurrentWarrior.Level);

            UpdateEquipmentValues(p_warriorController);

            _experienceValue.text = string.Format("{0}/{1}", p_warriorController.Experience, p_warriorController.GetExperienceToLevelUp());
            _experienceSlider.value = p_warriorController.Experience / p_warriorController.GetExperienceToLevelUp();

            // Promote is offered only when the level has reached the current rank's threshold, the
            // warrior is not on an expedition, and a higher rank exists. For example, level 10
            // with threshold 10, at home and below max rank, shows the button, while level 9 hides
            // it. Item costs are checked on click, not here.
            if (p_warriorController.Level >= p_warriorController.Rank.LevelThreshold && !p_warriorController.IsOnExpedition && !p_warriorController.IsMaxRank())
            {
                _promoteButton.gameObject.SetActive(true);
                return;
            }

            _promoteButton.gameObject.SetActive(false);
        }

        internal void UpdateEquipmentValues(WarriorController p_warriorController)
        {
            _equipment[0].UpdateValues(p_warriorController.MainWeapon, true);
            _equipment[1].UpdateValues(p_warriorController.SecondWeapon, true);
            _equipment[2].UpdateValues(p_warriorController.Armor, true);
            // A two-handed main weapon also fills the shield slot. Slot 3 then shows the main
            // weapon with its button disabled, so no shield can be picked; otherwise it shows the
            // shield and stays clickable. The null check covers a warrior with no main weapon.
            if (p_warriorController.MainWeapon is not null && _combatConfig.IsCategoryTwoHanded(p_warriorController.MainWeapon.Item.ItemCategory))
            {
                _equipment[3].UpdateValues(p_warriorController.MainWeapon, true);
                _equipment[3].Button.enabled = false;
            }
            else
            {
                _equipment[3].UpdateValues(p_warriorController.Shield, true);
                _equipment[3].Button.enabled = true;
            }
        }

        /// <summary>
        /// Returns the summed percentage of the first modifier whose StatID matches, or 0 when the
        /// item has none; later modifiers with the same ID are ignored.
        /// </summary>
        private float GetStatisticValue(IEquippableItem p_equipable, UintID p_statisticId)
        {
            foreach (var modifier in p_equipable.StatModifiers)
            {
                if (modifier.StatID.Equals(p_statisticId))
                    return modifier.SumModifiersPercentage();
            }

            return 0f;
        }

        private void ToggleTooltip(bool p_mode, IEquippableItem p_refs)
        {
            // An empty slot has no item, so hovering it does nothing, and its exit does not hide
            // the tooltip either.
            if (p_refs is null)
                return;

            float powerPointsValue = GetStatisticValue(p_refs, PowerPointsStatisticId);
            float defencePointsValue = GetStatisticValue(p_refs, DefencePointsStatisticId);

            if (p_mode)
            {
                _itemInfoTooltip.TooltipReferences.Texts["Name"].text = p_refs.Item.LocalizedName.GetLocalizedString();
                _itemInfoTooltip.TooltipReferences.Texts["Value"].text = p_refs.Item.GetValue().ToString();

                // The amount row is hidden and the statistics row is shown for equipment.
                _itemInfoTooltip.TooltipReferences.Texts["Amount"].gameObject.SetActive(false);
                _itemInfoTooltip.TooltipReferences.Texts["Statistics"].gameObject.SetActive(true);

                // The row two levels above each stat text is hidden when its value is zero or
                // less. For example, an item with power 5 and no defence shows only the power row.
                _itemInfoTooltip.TooltipReferences.Texts["Power"].transform.parent.parent.gameObject.SetActive(powerPointsValue > 0);
                _itemInfoTooltip.TooltipReferences.Texts["Defence"].transform.parent.parent.gameObject.SetActive(defencePointsValue > 0);

                _itemInfoTooltip.TooltipReferences.Texts["Power"].text = powerPointsValue.ToString();
                _itemInfoTooltip.TooltipReferences.Texts["Defence"].text = defencePointsValue.ToString();

                _itemInfoTooltip.ShowTooltipAndSnapToMouse();
                return;
            }

            _itemInfoTooltip.HideTooltip();
        }

        private void EquipmentClickedHandler(ExpeditionTableUiWarriorEquipment p_equipment)
        {
            // The item tooltip is hidden before listeners run, so it does not stay over whatever
            // the click opens.
            _itemInfoTooltip.HideTooltip();
            OnEquipmentClicked?.Invoke(p_equipment);
        }

        private void PromoteClickedHandler()
        {
            if (CurrentWarrior is null)
                return;

            // The sound plays on every click and before the item check, so a promotion that fails
            // still plays it.
            _sfxCollection.PromoteButtonSFX?.Post(_currentCamera.gameObject);

            ItemReference[] promoteItems = CurrentWarrior.Rank.PromoteItems;

            // Every required item is checked before any is removed, so a shortfall in one leaves
            // the inventory untouched rather than partly paid.
            bool canPromote = true;
            foreach (ItemReference item in promoteItems)
            {
                if (!_playerInventoryManager.HasItem(item.ItemScheme, "", item.GetAmount()))
                {
                    canPromote = false;
                    break;
                }
            }

            if (!canPromote)
                return;

            foreach (ItemReference item in promoteItems)
            {
                _playerInventoryManager.Remove(item.ItemScheme, "", item.GetAmount());
            }

            // The next rank comes from the database relative to the current one. UpdateValues then
            // redraws the panel and decides again whether promote stays visible, and the cost
            // tooltip is hidden because it listed the old rank's items.
            CurrentWarrior.Promote(_warriorRanksDatabase.GetNextRank(CurrentWarrior.Rank));
            UpdateValues(CurrentWarrior);
            _itemsListTooltip.HideTooltip();
        }
        #region Tooltip
        private void TooltipMouseHandler(bool p_flag)
        {
            // A false flag hides the list, even when no warrior is set.
            if (!p_flag)
            {
                _itemsListTooltip.HideTooltip();
                return;
            }

            if (CurrentWarrior is null)
                return;

            ItemReference[] items = CurrentWarrior.Rank.PromoteItems;
            ItemsListTooltip itemsListTooltip = _itemsListTooltip.TooltipReferences.Transform.GetComponent<ItemsListTooltip>();

            // Old rows are cleared before rebuilding so repeated hovers do not stack entries.
            itemsListTooltip.RemoveElements();

            itemsListTooltip.SetupTitle(true, _titleString.GetLocalizedString());

            foreach (ItemReference item in items)
            {
                int invAmount = _playerInventoryManager.GetItemAmount(item.ItemScheme);
                int promoteAmount = item.GetAmount();

                // Each row reads held/needed with the held count coloured. For example, 3 held of
                // 5 needed gives a red "3/5", and 5 of 5 gives green.
                string amountColor = invAmount >= promoteAmount ? "green" : "red";

                itemsListTooltip
                    .CreateElement()
                    .SetTexts($"<color=\"{amountColor}\">{invAmount}</color>/{promoteAmount}", item.ItemScheme.Data.Icon, item.ItemScheme.Data.Name);
            }

            _itemsListTooltip.ShowTooltipAndSnapToMouse();
        }
        #endregion
    }
}
