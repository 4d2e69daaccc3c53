/*
 * A ScriptableObject asset holding the warriors' experience settings, set in the inspector: the
 * period, the two attributes and the amounts given per period and per expedition result. Each
 * setting is read through a get-only property, so code reading the asset cannot change it.
 */
using ElleLia.VF.DateTime.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    /// <summary>
    /// Scene settings of settlers' work; here the attribute points warriors gain.
    /// </summary>
    [CreateAssetMenu(menuName = "Configs/Settlement/Work Scene Config", fileName = "Work_Scene_Config")]
    public class WorkSceneConfigSO : ScriptableObject
    {
        /// <summary>
        /// Warriors at home gain the power and defence experience below once per period.
        /// </summary>
        [SerializeField] private TimeReference _warriorsExperiencePeriod = null;
        /// <summary>
        /// Both attributes stay null unless assigned in the asset.
        /// </summary>
        [SerializeField] private SettlerAttributeSO _warriorsPowerAttribute = null;
        [SerializeField] private SettlerAttributeSO _warriorsDefenceAttribute = null;
        /// <summary>
        /// Both amounts default to 0. With the attribute's default PointsPerLevel of 100 and an
        /// amount of 25, four periods give 100 points, and GetAttributeLevel floors 100 / 100 to
        /// level 1.
        /// </summary>
        [SerializeField] private float _warriorsPowerAttributeExperience = 0f;
        [SerializeField] private float _warriorsDefenceAttributeExperience = 0f;

        /// <summary>
        /// Attribute points given after an expedition, by win or loss.
        /// </summary>
        [SerializeField] private float _warriorsWinPowerAttributeExperience = 0f;
        /// <summary>
        /// Each of these amounts also defaults to 0, and each is set on its own.
        /// </summary>
        [SerializeField] private float _warriorsLosePowerAttributeExperience = 0f;
        [SerializeField] private float _warriorsWinDefenceAttributeExperience = 0f;
        [SerializeField] private float _warriorsLoseDefenceAttributeExperience = 0f;

        /// <summary>
        /// Get-only views of the private fields above.
        /// </summary>
        public TimeReference WarriorsExperiencePeriod => _warriorsExperiencePeriod;
        public SettlerAttributeSO WarriorsPowerAttribute => _warriorsPowerAttribute;
        public SettlerAttributeSO WarriorsDefenceAttribute => _warriorsDefenceAttribute;
        public float WarriorsPowerAttributeExperience => _warriorsPowerAttributeExperience;
        public float WarriorsDefenceAttributeExperience => _warriorsDefenceAttributeExperience;

        public float WarriorsWinPowerAttributeExperience => _warriorsWinPowerAttributeExperience;
        public float WarriorsLosePowerAttributeExperience => _warriorsLosePowerAttributeExperience;
        public float WarriorsWinDefenceAttributeExperience => _warriorsWinDefenceAttributeExperience;
        public float WarriorsLoseDefenceAttributeExperience => _warriorsLoseDefenceAttributeExperience;
    }
}
