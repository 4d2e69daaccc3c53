/*
 * Construction upgrade that carries a modifier for silver earned from expeditions.
 */
using UnityEngine;
using ElleLia.VF.Construction.Data;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Definitions/Construction/Upgrades/Expedition Silver Upgrade")]
    public class ExpeditionSilverUpgradeDefinitionSO : UpgradeDefinitionSO
    {
        [SerializeField] private int _silverFromExpeditionModifier = 0;
        /// <summary>
        /// Whole percent turned into a fraction: 10 becomes 0.1.
        /// </summary>
        public float SilverFromExpeditionModifier => _silverFromExpeditionModifier / 100f;
    }
}
