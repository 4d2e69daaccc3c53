using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// A kind of item (sword, shield, armour ...); every item scheme names one.
    /// </summary>
    [CreateAssetMenu(menuName = "Definitions/Items/Item Category", fileName = "Item_Category")]
    public class ItemCategorySO : DatabaseElementSO
    {
    }
}
