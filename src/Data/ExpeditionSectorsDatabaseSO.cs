/*
 * Database asset whose element array holds expedition sectors.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Databases/Raids/Expedition Sectors Database", fileName = "Expedition_Sectors_Database")]
    public class ExpeditionSectorsDatabaseSO : DatabaseSO<ExpeditionSectorSO>
    {
        #region PUBLIC_PROPERTIES
        /// <summary>
        /// The field: target applies SerializeField to the property's backing field, so the array
        /// is edited in the inspector.
        /// </summary>
        [field: SerializeField] public override ExpeditionSectorSO[] Elements { get; set; }
        #endregion PUBLIC_METHODS
    }
}
