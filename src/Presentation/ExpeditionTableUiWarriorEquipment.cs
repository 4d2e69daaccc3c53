/*
 * Builds the equipment parts of the warrior panel. An equipment slot shows its item's icon, or a
 * background icon when empty, and is dimmed and unclickable when disabled. The selection popup
 * rebuilds one prefab entry per ItemStack on each Open. Each entry carries power and defence
 * totals, shows a shared tooltip on hover and raises OnSelected with its stack when clicked.
 * Initialize must run before Open or Close, which use the tooltip and config it stores.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Combat.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Notification;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.UI.Presentation;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ElleLia.VF.Raids.Presentation
{
    public class ItemInfoTooltipRefs : MonoBehaviour
    {
        [HideInInspector] public RewardItem Item = default;
    }

    internal class ExpeditionTableUiWarriorEquipment : MonoBehaviour
    {
        [SerializeField] private Image _icon = default;
        [SerializeField] private Image _backgrounIcon = default;
        [SerializeField] private Button _button = default;
        [SerializeField] private ItemCategoriesGroupSO _categoryGroup = default;

        public Button Button => _button;
        public ItemCategoriesGroupSO CategoryGroup => _categoryGroup;
        internal IEquippableItem Item { get; set; }

        internal void UpdateValues(IEquippableItem p_item, bool p_enabled = true)
        {
            Item = p_item;

            // The item icon and the background icon are always in opposite states: one is visible
            // exactly when the other is hidden.
            bool iconEnabled = Item != null;
            
            if (Item != null)
                _icon.sprite = Item.Icon;
            _icon.gameObject.SetActive(iconEnabled);
            Color newColor = _icon.color;
            // A disabled slot draws its icon at 0.2 alpha. Turning off the Button component also
            // stops it from responding to clicks.
            newColor.a = p_enabled ? 1f : .2f;
            _icon.color = newColor;
            _button.enabled = p_enabled;

            _backgrounIcon.gameObject.SetActive(!iconEnabled);
        }
    }

    internal class ExpeditionTableUiWarriorEquipmentSelection : MonoBehaviour
    {
        [SerializeField] private Transform _content = default;
        [SerializeField] private GameObject _itemPrefab = default;

        private TooltipController _itemInfoTooltip = default;
        private CombatSceneConfigSO _combatConfig = default;
        private ExpeditionTableUISFXCollection _sfxCollection = default;
        private Camera _currentCamera = default;

        internal event Action<ItemStack> OnSelected = default;

        internal void Initialize(TooltipController p_itemInfoTooltip, CombatSceneConfigSO p_combatConfig, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _itemInfoTooltip = p_itemInfoTooltip;
            _combatConfig = p_combatConfig;
            _sfxCollection = p_sfxCollection;

            _currentCamera = Camera.main;
            // The popup starts hidden until Open is called.
            gameObject.SetActive(false);
        }

        internal void Dispose()
        {
            
        }

        internal void Open(ItemStack[] p_itemsStacks)
        {
            RemoveAllElements();
            CreateElements(p_itemsStacks);

            gameObject.SetActive(true);
        }

        internal void Close()
        {
            // Close drops every subscriber, so callers must subscribe again after each Open.
            OnSelected = null;
            gameObject.SetActive(false);
            _itemInfoTooltip.HideTooltip();
        }

        private void ToggleTooltip(bool p_mode, ExpeditionTableUiWarriorEquipmentSelectionItem p_refs)
        {
            if (p_mode)
            {
                _itemInfoTooltip.TooltipReferences.Texts["Name"].text = p_refs.Name;
                _itemInfoTooltip.TooltipReferences.Texts["Value"].text = p_refs.Value.ToString();

                _itemInfoTooltip.TooltipReferences.Texts["Amount"].gameObject.SetActive(false);
                
                _itemInfoTooltip.TooltipReferences.Texts["Statistics"].gameObject.SetActive(true);
                // Each stat row is the text's grandparent, shown only for a positive value. For
                // example, Power 0 hides the power row, while Defence 12.5 shows a row reading
                // "12.5".
                _itemInfoTooltip.TooltipReferences.Texts["Power"].transform.parent.parent.gameObject.SetActive(p_refs.Power > 0f);
                _itemInfoTooltip.TooltipReferences.Texts["Defence"].transform.parent.parent.gameObject.SetActive(p_refs.Defence > 0f);
                _itemInfoTooltip.TooltipReferences.Texts["Power"].text = p_refs.Power.ToString();
                _itemInfoTooltip.TooltipReferences.Texts["Defence"].text = p_refs.Defence.ToString();
                
                _itemInfoTooltip.ShowTooltipAndSnapToMouse();
            }
            else
                _itemInfoTooltip.HideTooltip();
        }

        private void RemoveAllElements()
        {
            // Destroy takes effect at the end of the frame, so childCount stays steady through the
            // loop. The old entries still exist next to the new ones until then.
            for (int u = 0; u < _content.childCount; u++)
                Destroy(_content.GetChild(u).gameObject);
        }

        private void CreateElements(ItemStack[] p_itemsStacks)
        {
            foreach (ItemStack itemStack in p_itemsStacks)
            {
                GameObject prefab = Instantiate(_itemPrefab, _content);
                var element = prefab.GetComponent<ExpeditionTableUiWarriorEquipmentSelectionItem>();
                // The cast gives null for an item that cannot be equipped. GetStatisticValue reads
                // StatModifiers from it directly, so every stack passed to Open must hold an
                // IEquippableItem.
                IEquippableItem equipable = itemStack.Item as IEquippableItem;
                element.UpdateValues(itemStack.Item, GetStatisticValue(equipable, RaidsSceneConfigSO.PowerPointsStatisticId), GetStatisticValue(equipable, RaidsSceneConfigSO.DefencePointsStatisticId));

                var tooltipEventPublisher = prefab.GetComponent<TooltipEventPublisher>();
                // Both hover events go to ToggleTooltip, and the flag they pass decides whether it
                // shows or hides.
                tooltipEventPublisher.OnMouseOver += (flag) => ToggleTooltip(flag, element);
                tooltipEventPublisher.OnMouseExit += (flag) => ToggleTooltip(flag, element);
                
                // The listener captures this pass's element and stack, so each entry reports its
                // own ItemStack.
                element.Button.onClick.AddListener(() => ElementClickedHandler(element, itemStack));
            }
        }

        /// <summary>
        /// Returns the SumModifiers total of the first modifier entry whose StatID matches. Later
        /// entries with the same ID are not read, and the result is 0 when none match.
        /// </summary>
        private float GetStatisticValue(IEquippableItem p_equipable, UintID p_statisticId)
        {
            foreach (var item in p_equipable.StatModifiers)
            {
                if (item.StatID.Equals(p_statisticId))
                {
                    return item.SumModifiers();
                }
            }
            return 0f;
        }

        private void ElementClickedHandler(ExpeditionTableUiWarriorEquipmentSelectionItem p_element, ItemStack p_itemStack)
        {
            OnSelected?.Invoke(p_itemStack);
        }
    }
}
