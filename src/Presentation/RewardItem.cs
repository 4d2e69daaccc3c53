/*
 * Holds one reward entry for display: a localized name, an icon and an amount range with the
 * minimum in x and the maximum in y. The range stays settable so chest stacks of the same item can
 * be summed into it.
 */
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Raids.Presentation
{
    public class RewardItem
    {
        #region PROPERTIES

        public LocalizedString ItemName { get; private set; }
        public Sprite ItemIcon { get; private set; }
        public Vector2 ItemAmountRange { get; set; }

        #endregion PROPERTIES



        #region INIT

        public RewardItem(LocalizedString p_itemName, Sprite p_itemIcon, Vector2 p_amountRange)
        {
            ItemName = p_itemName;
            ItemIcon = p_itemIcon;
            ItemAmountRange = p_amountRange;
        }

        #endregion INIT
    }
}
