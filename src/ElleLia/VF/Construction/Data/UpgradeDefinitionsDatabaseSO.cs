using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    /// <summary>
    /// The upgrade definitions; a loaded construction finds its built upgrades here by ElementID.
    /// </summary>
    [CreateAssetMenu(menuName = "Databases/Construction/Upgrades Database", fileName = "Upgrade_Definitions_Database")]
    public class UpgradeDefinitionsDatabaseSO : DatabaseSO<UpgradeDefinitionSO>
    {
        [field: SerializeField]
        public override UpgradeDefinitionSO[] Elements { get; set; }
    }
}
