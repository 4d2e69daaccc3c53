/*
 * Keeps warrior ranks as an ordered array in which each rank's successor is the next element.
 * GetNextRank finds the given rank by equality and returns the element after it, or null when that
 * rank is last or absent. IsMaxRank compares with the last element, so it needs a non-empty array.
 */
using ElleLia.Core.Architecture.Data;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.Raids.Data {
    [CreateAssetMenu(menuName = "Databases/Raids/Warrior Rank Database", fileName = "Warrior_Rank_Database")]
    public class WarriorRankDatabaseSO : DatabaseSO<WarriorRankSO> {
        [field: SerializeField]
        public override WarriorRankSO[] Elements { get; set; }

        public WarriorRankSO GetNextRank(WarriorRankSO p_baseRank) {
            for (int l_i = 0; l_i < Elements.Length; l_i++) {
                if (Elements[l_i] == p_baseRank) {
                    if (l_i == Elements.Length - 1)
                        return null;
                    return Elements[l_i + 1];
                }
            }

            return null;
        }

        public bool IsMaxRank(WarriorRankSO p_rank) => p_rank == Elements[Elements.Length - 1];
    }
}
