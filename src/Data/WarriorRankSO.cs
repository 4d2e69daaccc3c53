/*
 * Defines one warrior rank asset: its icon, localized texts, point, cost and wage values, a level
 * threshold and the items used for promotion, all exposed through read-only properties.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Raids.Data {
    [CreateAssetMenu(menuName = "Definitions/Raids/Warrior rank", fileName = "Warrior_Rank")]
    public class WarriorRankSO : DatabaseElementSO {
        [SerializeField]
        private Sprite _icon;
        [SerializeField]
        private LocalizedString _name;
        [SerializeField]
        private LocalizedString _description;
        [SerializeField]
        private int _powerPoints;
        [SerializeField]
        private int _defensePoints;
        [SerializeField]
        private int _cost;
        [SerializeField]
        private int _wage;
        [SerializeField]
        private int _levelThreshold;

        [SerializeField]
        private ItemReference[] _promoteItems;

        public Sprite Icon => _icon;
        /// <summary>
        /// Localized on every read, so the text follows the locale that is current at that moment.
        /// </summary>
        public string Name => _name.GetLocalizedString();
        public string Description => _description.GetLocalizedString();

        public int PowerPoints => _powerPoints;
        public int DefensePoints => _defensePoints;
        public int Cost => _cost;
        
        public int Wage => _wage;
        public int LevelThreshold => _levelThreshold;
        public ItemReference[] PromoteItems => _promoteItems;
        /// <summary>
        /// Replaces underscores with spaces and removes every case-sensitive "SO". For example,
        /// Warrior_Rank_SO becomes "Warrior Rank " with a trailing space.
        /// </summary>
        public override string ElementName => name.Replace("_", " ").Replace("SO", "");
    }
}
