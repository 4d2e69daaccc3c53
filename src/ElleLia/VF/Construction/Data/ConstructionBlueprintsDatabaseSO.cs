using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    /// <summary>
    /// The construction blueprints; a loaded construction finds its blueprint here by ElementID.
    /// </summary>
    [CreateAssetMenu(menuName = "Databases/Construction/Blueprints Database", fileName = "Construction_Blueprints_Database")]
    public class ConstructionBlueprintsDatabaseSO : DatabaseSO<ConstructionBlueprintSO>
    {
        [field: SerializeField]
        public override ConstructionBlueprintSO[] Elements { get; set; }
    }
}
