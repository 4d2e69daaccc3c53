/*
 * Inspector-authored definition of one expedition: its sector, display data, power and
 * winning-chance limits, an optional favor cost tied to a god, experience, reward list, duration
 * and replay settings. It only stores values and exposes them read-only, and localized text is
 * resolved on access.
 */
using UnityEngine;
using UnityEngine.Localization;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.DateTime.Data;
using ElleLia.VF.Gods.Data;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Definitions/Raids/Expedition Definition", fileName = "Expedition_Definition")]
    public class ExpeditionDefintionSO : DatabaseElementSO
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private ExpeditionSectorSO _sector = null;
        [SerializeField] private Sprite _icon = null;
        [SerializeField] private LocalizedString _localizedName = null;
        [SerializeField] private LocalizedString _localizedDescription = null;
        /// <summary>
        /// Other expedition definitions listed here are only referenced as blockers; this asset
        /// applies no rule with them.
        /// </summary>
        [SerializeField] private ExpeditionDefintionSO[] _blockedBy = null;

        [SerializeField] private int _powerPoints = 0;
        /// <summary>
        /// Range limits the inspector input to 50–100, and the default of 50 is the low end.
        /// </summary>
        [SerializeField, Range(50, 100)] private int _limitWinningChance = 50;
        [SerializeField] private bool _areFavorPointsRequired = false;
        /// <summary>
        /// Stored independently of the flag above; reading FavorPointsAmount does not check
        /// AreFavorPointsRequired.
        /// </summary>
        [SerializeField] private int _favorPointsAmount = 0;
        [SerializeField] private GodDefinitionSO _god = null;

        [SerializeField] private float _experience = 0;
        [Space]
        [SerializeField] private ExpeditionRewardsItemListConfigSO _rewardAssortment = null;
        [SerializeField] private TimeReference _time = null;

        [Space]
        [SerializeField] private bool _isRePlayability = false;
        [SerializeField] private TimeReference _regenerationTime = null;
        #endregion SERIALIZE_FIELDS


        #region PUBLIC_PROPERTIES
        /// <summary>
        /// Uses the asset's object name as the database element name.
        /// </summary>
        public override string ElementName => base.name;

        public ExpeditionSectorSO Sector => _sector;
        public Sprite Icon => _icon;
        /// <summary>
        /// Each read calls GetLocalizedString, so the text follows the locale current at the time
        /// of access.
        /// </summary>
        public string Name => _localizedName.GetLocalizedString();
        public string Description => _localizedDescription.GetLocalizedString();
        public ExpeditionDefintionSO[] BlockedBy => _blockedBy;
        public int PowerPoints => _powerPoints;
        public int LimitWinningChance => _limitWinningChance;
        public TimeReference Time => _time;
        public ExpeditionRewardsItemListConfigSO RewardAssortment => _rewardAssortment;
        public bool IsRePlayablity => _isRePlayability;
        public TimeReference RegenerationTime => _regenerationTime;

        public bool AreFavorPointsRequired => _areFavorPointsRequired;
        public int FavorPointsAmount => _favorPointsAmount;
        public GodDefinitionSO God => _god;
        public float Experience => _experience;
        #endregion PUBLIC_PROPERTIES
    }
}
