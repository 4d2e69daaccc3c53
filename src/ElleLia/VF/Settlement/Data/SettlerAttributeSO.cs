using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    /// <summary>
    /// A settler attribute (power, defence ...) that grows with points.
    /// </summary>
    [CreateAssetMenu(menuName = "Definitions/Settlement/Settler Attribute", fileName = "Settler_Attribute")]
    public class SettlerAttributeSO : DatabaseElementSO
    {
        /// <summary>
        /// Points needed for each level of the attribute.
        /// </summary>
        [SerializeField] private float _pointsPerLevel = 100f;

        public float PointsPerLevel => _pointsPerLevel;
    }
}
