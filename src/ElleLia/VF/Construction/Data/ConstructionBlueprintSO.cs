using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    /// <summary>
    /// The definition a construction is built from; constructions are told apart by it.
    /// </summary>
    [CreateAssetMenu(menuName = "Definitions/Construction/Blueprint", fileName = "Construction_Blueprint")]
    public class ConstructionBlueprintSO : DatabaseElementSO
    {
    }
}
