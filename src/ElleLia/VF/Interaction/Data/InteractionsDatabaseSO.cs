/*
 * Asset listing the interaction definitions as a database.
 */
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Data
{
    [CreateAssetMenu(menuName = "Databases/Interaction/Interactions Database", fileName = "Interactions_Database")]
    public class InteractionsDatabaseSO : DatabaseSO<InteractionDefinitionSO>
    {
        /// <summary>
        /// Serializes the backing field, so the inspector fills the list.
        /// </summary>
        [field: SerializeField] public override InteractionDefinitionSO[] Elements { get; set; }
    }
}
