/*
 * Internal database of expedition definitions with a lookup by sector.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Databases/Raids/Expeditions Database", fileName = "Expeditions_Database")]
    internal class ExpeditionsDatabaseSO : DatabaseSO<ExpeditionDefintionSO>
    {
        #region PUBLIC_PROPERTIES
        [field: SerializeField] public override ExpeditionDefintionSO[] Elements { get; set; }
        #endregion PUBLIC_METHODS


        #region PUBLIC METHODS
        /// <summary>
        /// Scans all elements in order and copies those whose sector is the given one into a new
        /// array; an unmatched sector yields an empty array, and each call allocates a fresh list
        /// and array.
        /// </summary>
        public ExpeditionDefintionSO[] GetElementsBySector(ExpeditionSectorSO p_sector)
        {
            List<ExpeditionDefintionSO> definitions = new List<ExpeditionDefintionSO>();

            foreach (ExpeditionDefintionSO definition in Elements)
            {
                if (definition.Sector == p_sector) definitions.Add(definition);
            }
            return definitions.ToArray();
        }
        #endregion PUBLIC METHODS
    }
}
