using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// Item categories taken together, e.g. every category an equipment slot accepts.
    /// </summary>
    [CreateAssetMenu(menuName = "Configs/Items/Item Categories Group", fileName = "Item_Categories_Group")]
    public class ItemCategoriesGroupSO : ScriptableObject
    {
        [SerializeField] private ItemCategorySO[] _categories = null;

        public ItemCategorySO[] Categories => _categories;
    }
}
