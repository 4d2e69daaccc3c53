/*
 * Holds the tunable raid settings in one asset: recruitment, point and category configs, weapon
 * and armor groups, notification assets, and several lookup tables. Its methods turn these tables
 * into answers: a difficulty from an expedition's power points, the experience needed per level,
 * and a wage penalty modifier from how long wages have gone unpaid. The tables are read by index
 * or scanned from the end. They must be in ascending order for a scan to pick the highest matching
 * row.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Items.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Raids.Data {
    [CreateAssetMenu(menuName = "Configs/Raids/Raids Scene Config", fileName = "Raids_Scene_Config")]
    public class RaidsSceneConfigSO : ScriptableObject {
        public static readonly UintID PowerPointsStatisticId = new UintID(0x30028);
        public static readonly UintID DefencePointsStatisticId = new UintID(0x30027);

        [SerializeField]
        private bool _recruitAllSettlersAtStartup;
        [SerializeField]
        private ConstructionBlueprintSO _constructionToRecruit;
        [SerializeField]
        private RaidsPointsConfigSO _pointsConfig;
        [SerializeField]
        private ExpeditionCategoriesGroupsSO _categoriesGroups;

        [SerializeField]
        private Vector2Int _expeditionWarriorsRange;

        [SerializeField]
        private BoatSettlersThreshold[] _boatsThresholds;

        [SerializeField]
        private ItemCategoriesGroupSO _mainWeaponGroup;
        [SerializeField]
        private ItemCategoriesGroupSO _secondWeaponGroup;
        [SerializeField]
        private ItemCategoriesGroupSO _armorGroup;
        [SerializeField]
        private ItemCategoriesGroupSO _shieldGroup;

        /// <summary>
        /// Expected in ascending Threshold order, because the lookup returns the last row whose
        /// threshold the power points reach.
        /// </summary>
        [SerializeField]
        private DifficultyThreshold[] _difficulties;

        [SerializeField]
        private WarriorLevelThreshold[] _levelsThreshold;
        [SerializeField]
        private float[] _wagesPenaltyThreshold;
        [SerializeField]
        private float _baseDurabilityReduction = 20f;
        [SerializeField]
        private float _durabilityReductionFactor = 0.553f;
        [SerializeField]
        private float _happinessWagePenalty = -10f;

        [SerializeField]
        private SaveContainerElementRefSO _saveReference;
        [SerializeField]
        private AK.Wwise.Event _warriorsReturnedNotificationSfx;
        [SerializeField]
        private LocalizedString _warriorsReturnedNotification;
        [SerializeField]
        private Sprite _warriorsReturnedIcon;

        internal BoatSettlersThreshold[] BoatsThresholds => _boatsThresholds;
        public bool RecruitAllSettlersAtStartup => _recruitAllSettlersAtStartup;
        public RaidsPointsConfigSO PointsConfig => _pointsConfig;
        public ExpeditionCategoriesGroupsSO CategoriesGroups => _categoriesGroups;
        public ConstructionBlueprintSO ConstructionToRecruit => _constructionToRecruit;
        public Vector2Int ExpeditionWarriorsRange => _expeditionWarriorsRange;

        public ItemCategoriesGroupSO MainWeaponGroup => _mainWeaponGroup;
        public ItemCategoriesGroupSO SecondWeaponGroup => _secondWeaponGroup;
        public ItemCategoriesGroupSO ArmorGroup => _armorGroup;
        public ItemCategoriesGroupSO ShieldGroup => _shieldGroup;

        public WarriorLevelThreshold[] LevelThresholds => _levelsThreshold;

        public SaveContainerElementRefSO SaveReference => _saveReference;
        public float BaseDurabilityReduction => _baseDurabilityReduction;
        public float DurabilityReductionFactor => _durabilityReductionFactor;
        public float HappinessWagePenalty => _happinessWagePenalty;
        public AK.Wwise.Event WarriorsReturnedNotificationSfx => _warriorsReturnedNotificationSfx;
        public LocalizedString WarriorsReturnedNotification => _warriorsReturnedNotification;
        public Sprite WarriorsReturnedIcon => _warriorsReturnedIcon;

        /// <summary>
        /// Scans from the last row down and returns the first row whose threshold is reached. With
        /// rows 0 VeryLow, 100 Low and 250 Medium, 180 power points give Low. Points below every
        /// threshold, or an empty array, give VeryLow.
        /// </summary>
        public ExpeditionDifficulty GetExpeditionDifficulty(ExpeditionDefintionSO p_definition) {
            for (int l_i = _difficulties.Length - 1; l_i >= 0; l_i--) {
                if (p_definition.PowerPoints >= _difficulties[l_i].Threshold)
                    return _difficulties[l_i].Difficulty;
            }

            return ExpeditionDifficulty.VeryLow;
        }

        /// <summary>
        /// Indexes the table by level directly, not by the Level field. A level at or past the end
        /// returns int.MaxValue as a float, so that amount of experience is out of reach.
        /// </summary>
        public float GetLevelExperience(int p_level) {
            if (p_level >= _levelsThreshold.Length)
                return 2147483647f;
            return _levelsThreshold[p_level].Experience;
        }
        /// <summary>
        /// Returns the entry at the highest index not above the unpaid period, which is index
        /// min(period, length - 1). With three entries, periods 0, 1 and 2 pick their own index and
        /// period 5 picks index 2. A negative period or an empty table gives 1.
        /// </summary>
        public float GetWagePenaltyModifier(int p_unpaidPeriod) {
            for (int l_i = _wagesPenaltyThreshold.Length - 1; l_i >= 0; l_i--) {
                if (p_unpaidPeriod >= l_i)
                    return _wagesPenaltyThreshold[l_i];
            }

            return 1f;
        }
        /// <summary>
        /// True only when the period exceeds the entry count; with three entries that is from
        /// period 4 on.
        /// </summary>
        public bool IsMaxWagePenalty(int p_unpaidPeriod) => p_unpaidPeriod > _wagesPenaltyThreshold.Length;

        public bool IsMaxLevel(int p_level) => p_level >= _levelsThreshold.Length;
        /// <summary>
        /// Reads the last table entry, so the table needs at least one entry.
        /// </summary>
        public float GetMaxLevelExperience() => _levelsThreshold[_levelsThreshold.Length - 1].Experience;
    }
}
