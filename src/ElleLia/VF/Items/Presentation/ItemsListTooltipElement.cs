/*
 * Shows one listed item: ItemsListTooltip instantiates it from its prefab, and the caller fills
 * all three views at once through SetTexts.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Items.Presentation
{
    /// <summary>
    /// One row of an ItemsListTooltip: amount, icon and name.
    /// </summary>
    public class ItemsListTooltipElement : MonoBehaviour
    {
        [SerializeField] private TMP_Text _amount = null;
        [SerializeField] private Image _icon = null;
        [SerializeField] private TMP_Text _name = null;

        /// <summary>
        /// The amount comes in as text, so the caller picks its format.
        /// </summary>
        public void SetTexts(string p_amount, Sprite p_icon, string p_name)
        {
            _amount.text = p_amount;
            _icon.sprite = p_icon;
            _name.text = p_name;
        }
    }
}
