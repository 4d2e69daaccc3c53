/*
 * Config asset mapping a level to power and defence point modifiers through two inspector-drawn
 * curves.
 */
using UnityEngine;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Configs/Raids/Points Calculation Config", fileName = "Raids_Points_Config")]
    public class RaidsPointsConfigSO : ScriptableObject
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private AnimationCurve _powerPointsModifierCurve = null;
        [SerializeField] private AnimationCurve _defencePointsModifierCurve = null;
        #endregion SERIALIZE_FIELDS



        #region PUBLIC_METHODS
        /// <summary>
        /// The level is converted to a float time on the curve; levels past the first or last key
        /// follow the curve's wrap modes.
        /// </summary>
        public float GetPowerPointsModifier(int p_level) => _powerPointsModifierCurve.Evaluate(p_level);
        public float GetDefencePointsModifier(int p_level) => _defencePointsModifierCurve.Evaluate(p_level);

        #endregion PUBLIC_METHODS
    }
}
