/*
 * An asset listing the item schemes that inventory saving and loading pass to their stacks.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    [CreateAssetMenu(menuName = "Databases/Items/Items Database", fileName = "Items_Database")]
    public class ItemsDatabaseSO : DatabaseSO<ItemSchemeSO>
    {
        /// <summary>
        /// field: makes Unity serialize the property's backing field.
        /// </summary>
        [field: SerializeField]
        public override ItemSchemeSO[] Elements { get; set; }
    }
}
