/*
 * Base for the limited, repeatable and additional reward lists. It holds the serialized entries
 * that each subclass reads in its own CreateItems, and it can list their schemes.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Trade.Data;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.VF.Raids.Data {
    [System.Serializable]
    public abstract class ExpeditionRewardList {
        [SerializeField]
        protected List<ExpeditionRewardItem> _items = new List<ExpeditionRewardItem>();

        [SerializeField, HideInInspector]
        protected TraderTypeConfigSO _traderType;

        public List<ExpeditionRewardItem> Items => _items;

        protected List<List<ExpeditionRewardItem>> _itemsOnOtherLists;

        /// <summary>
        /// Returns the schemes in list order, one per entry, keeping duplicate and null schemes as
        /// they are.
        /// </summary>
        internal ItemSchemeSO[] GetAllItemsSchemes() {
            var l_result = new ItemSchemeSO[_items.Count];

            for (int l_i = 0; l_i < _items.Count; l_i++) {
                l_result[l_i] = _items[l_i].ItemScheme;
            }

            return l_result;
        }

        protected System.Collections.IEnumerable Editor_AvailableItemsDropdown() => null;

        protected virtual void Editor_OnItemListChanged() { }
    }
}
