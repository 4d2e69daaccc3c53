/*
 * Asset holding an ordered list of category groups and resolving which group an item category
 * belongs to.
 */
using UnityEngine;
using ElleLia.VF.Items.Data;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Configs/Raids/Expedition Categories Groups", fileName = "Expedition_Categories_Groups")]
    public class ExpeditionCategoriesGroupsSO : ScriptableObject
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private ExpeditionCategoriesGroup[] _groups = null;
        #endregion SERIALIZE_FIELDS



        #region PUBLIC_PROPERTIES
        public ExpeditionCategoriesGroup[] Groups => _groups;
        #endregion PUBLIC_PROPERTIES



        #region PUBLIC_METHODS
        /// <summary>
        /// Returns the first group, in array order, whose categories include the given one, so a
        /// category listed in several groups resolves to the earliest; returns null when no group
        /// matches.
        /// </summary>
        public ExpeditionCategoriesGroup GetGroup(ItemCategorySO p_categorySO)
        {
            foreach (ExpeditionCategoriesGroup groups in _groups)
            {
                if (groups.CheckCategory(p_categorySO))
                {
                    return groups;
                }
            }
            return null;
        }
        #endregion PUBLIC_METHODS
    }
}
