/*
 * Picks the extra rewards of an expedition draw from its own entries, after the other lists have
 * been drawn. The target total comes from a random roll over the configured range, reduced by the
 * stacks drawn earlier. Entries are then visited in random order, each index at most once. A
 * locked scheme is passed over but still uses up its index.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.Raids.Data {
    [System.Serializable]
    public class ExpeditionRewardAdditional : ExpeditionRewardList {
        /// <summary>
        /// Stacks whose scheme is listed here do not reduce the rolled total.
        /// </summary>
        [SerializeField]
        private List<ItemSchemeSO> _excludedItemsFromCalculateAmount = new List<ItemSchemeSO>();

        [SerializeField]
        private Vector2Int _totalItemsAmountRange;

        /// <summary>
        /// Fills up to a random total item count, minus the number of stacks already created that
        /// are not excluded from the calculation, by choosing each index at most once.
        /// </summary>
        public List<(ItemSchemeSO, int)> CreateItems(HashSet<ItemSchemeSO> p_lockedItems, List<(ItemSchemeSO, int)> p_alreadyCreated) {
            List<(ItemSchemeSO, int)> l_result = new List<(ItemSchemeSO, int)>();
            var l_selectedIndex = new List<int>();

            // Random.Next excludes its upper bound, so range (5, 8) yields 5 to 7. With 3 counted
            // earlier stacks the remaining total is 2 to 4; a zero or negative result skips the
            // loop.
            int l_totalItems = new System.Random().Next(_totalItemsAmountRange.x, _totalItemsAmountRange.y) - p_alreadyCreated.Count(x => !_excludedItemsFromCalculateAmount.Contains(x.Item1));

            while (l_totalItems > 0 && _items.Count > 0) {
                int l_selectedIndexValue = new System.Random().Next() % _items.Count;

                // Stops once every index has been tried, since any further pick could only repeat
                // one.
                if (l_selectedIndex.Count == _items.Count) {
                    break;
                }

                if (!l_selectedIndex.Contains(l_selectedIndexValue)) {
                    l_selectedIndex.Add(l_selectedIndexValue);

                    if (!p_lockedItems.Contains(_items[l_selectedIndexValue].ItemScheme)) {
                        int l_amount = Math.Min(_items[l_selectedIndexValue].Amount, l_totalItems);

                        l_result.Add((_items[l_selectedIndexValue].ItemScheme, l_amount));

                        l_totalItems -= l_amount;
                    }
                }
            }

            return l_result;
        }

        private System.Collections.IEnumerable AvailableItemsDropdown() => null;
    }
}
