using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Databases/Items/Item Categories Database", fileName = "Item_Categories_Database")]
    public class ItemCategoriesDatabaseSO : DatabaseSO<ItemCategorySO>
    {
        [field: SerializeField]
        public override ItemCategorySO[] Elements { get; set; }

        /// <summary>
        /// The item's category as this database lists it; null when the item has no category or
        /// the database does not hold it.
        /// </summary>
        public ItemCategorySO GetCategoryByItem(Item p_item)
        {
            foreach (ItemCategorySO category in Elements)
            {
                if (category != null && category == p_item.ItemCategory)
                    return category;
            }

            return null;
        }
    }
}
