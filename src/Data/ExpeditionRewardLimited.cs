/*
 * Builds the limited part of a draw: one stack for each listed entry whose scheme is in neither
 * the already-drawn set nor the locked set. The amount is read once from that entry.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.VF.Raids.Data {
    [System.Serializable]
    public class ExpeditionRewardLimited : ExpeditionRewardList {
        public List<(ItemSchemeSO, int)> CreateItems(HashSet<ItemSchemeSO> p_allDrawedItems, HashSet<ItemSchemeSO> p_lockedItems) {
            List<(ItemSchemeSO, int)> l_result = new List<(ItemSchemeSO, int)>();

            for (int l_i = 0; l_i < _items.Count; l_i++) {
                ExpeditionRewardItem l_item = _items[l_i];

                // Both sets are only tested for membership, so passing them in swapped order gives
                // the same result.
                if (!p_allDrawedItems.Contains(l_item.ItemScheme) && !p_lockedItems.Contains(l_item.ItemScheme)) {
                    l_result.Add((l_item.ItemScheme, l_item.Amount));
                }
            }

            return l_result;
        }
    }
}
