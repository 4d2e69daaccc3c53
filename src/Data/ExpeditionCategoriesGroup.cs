/*
 * Serializable pairing of an icon with a set of item categories, plus a membership test that
 * ExpeditionCategoriesGroupsSO.GetGroup uses to find the group of a category.
 */
using System;
using UnityEngine;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Raids.Data
{
    [Serializable]
    public class ExpeditionCategoriesGroup
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private Sprite _icon = null;
        [SerializeField] private ItemCategorySO[] _categories = null;
        #endregion SERIALIZE_FIELDS



        #region PUBLIC_PROPERTIES
        public Sprite Icon => _icon;
        public ItemCategorySO[] Categories => _categories;
        #endregion PUBLIC_PROPERTIES



        #region PUBLIC_METHODS
        /// <summary>
        /// Linear scan by equality; returns true at the first match and false when none match,
        /// including for an empty array.
        /// </summary>
        public bool CheckCategory(ItemCategorySO p_category)
        {
            foreach (ItemCategorySO category in _categories)
            {
                if (category == p_category)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion PUBLIC_METHODS
    }
}
