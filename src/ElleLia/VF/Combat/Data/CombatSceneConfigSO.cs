using System;
using ElleLia.VF.Items.Data;
using UnityEngine;

namespace ElleLia.VF.Combat.Data
{
    /// <summary>
    /// Scene settings of combat; here which item categories take both hands and which is the
    /// shield.
    /// </summary>
    [CreateAssetMenu(menuName = "Configs/Combat/Combat Scene Config", fileName = "Combat_Scene_Config")]
    public class CombatSceneConfigSO : ScriptableObject
    {
        [SerializeField] private ItemCategorySO[] _twoHandedCategories = new ItemCategorySO[0];
        [SerializeField] private ItemCategorySO _shieldCategory = null;

        public ItemCategorySO ShieldCategory => _shieldCategory;

        public bool IsCategoryTwoHanded(ItemCategorySO p_category)
        {
            return Array.IndexOf(_twoHandedCategories, p_category) >= 0;
        }
    }
}
