/*
 * Construction upgrade that carries an expedition experience modifier.
 */
using UnityEngine;
using ElleLia.VF.Construction.Data;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Upgrades/Expedition Experience Upgrade")]
    public class ExpeditionExperienceUpgradeDefinitionSO : UpgradeDefinitionSO
    {
        [SerializeField] private int _experienceModifier = 0;
        /// <summary>
        /// Stored as a whole percent; 25 becomes 0.25.
        /// </summary>
        public float ExperienceModifier => _experienceModifier / 100f;
    }
}
