/*
 * Achievement scheme asset holding the power and defence thresholds set in the editor and passing
 * them to each controller it creates.
 */
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    [CreateAssetMenu(menuName = "Schemes/Raids/Expedition Points Achievement", fileName = "Expedition_Points_Achievement_Scheme")]
    public sealed class ExpeditionPointsAchievementsSchemeSO : AchievementSchemeSO
    {
        [SerializeField]
        private float _powerPoints;
        [SerializeField]
        private float _defencePoints;

        /// <summary>
        /// The float values are copied into each new controller, so later edits to the asset don't
        /// change controllers already created.
        /// </summary>
        protected override AchievementController OnCreateController(AchievementControllerArgs p_args)
        {
            return new ExpeditionPointsAchievementsController(p_args, _powerPoints, _defencePoints);
        }
    }
}
