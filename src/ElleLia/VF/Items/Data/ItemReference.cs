using System;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// An item scheme with an amount, e.g. one of the items a rank promotion costs.
    /// </summary>
    [Serializable]
    public class ItemReference
    {
        [SerializeField] private ItemSchemeSO _itemScheme = null;
        [SerializeField] private int _amount = 1;

        public ItemSchemeSO ItemScheme => _itemScheme;

        public int GetAmount()
        {
            return _amount;
        }
    }
}
