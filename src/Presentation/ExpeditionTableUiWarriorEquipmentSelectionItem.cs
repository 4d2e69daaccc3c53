/*
 * One entry in the equipment selection list. It shows the item's icon and stores the name, value,
 * power and defence that the tooltip reads on hover.
 */
using ElleLia.VF.Items.Data;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiWarriorEquipmentSelectionItem : MonoBehaviour
    {
        [SerializeField] private Image _icon = default;
        [SerializeField] private Button _button = default;

        public Button Button => _button;
        
        public string Name { get; private set; }
        public int Value { get; private set; }
        public float Power { get; private set; }
        public float Defence { get; private set; }

        /// <summary>
        /// Power and defence come from the caller, not from the item. All four values are fixed
        /// when the entry is filled and are not refreshed afterwards.
        /// </summary>
        internal void UpdateValues(Item p_item, float p_powerPoints, float p_defencePoints)
        {
            _icon.sprite = p_item.Icon;

            Name = p_item.Name;
            Value = p_item.GetValue();
            Power = p_powerPoints;
            Defence = p_defencePoints;
        }
    }
}
