/*
 * Achievement scheme asset holding the expeditions to defeat; each controller it creates receives
 * that same array instance rather than a copy.
 */
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Raids.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    [CreateAssetMenu(menuName ="Schemes/Raids/Defeat Clans Achievement")]
    public sealed class DefeatClansAchievementsSchemeSO : AchievementSchemeSO
    {
        [SerializeField]
        private ExpeditionDefintionSO[] _expeditions;

        protected override AchievementController OnCreateController(AchievementControllerArgs p_args)
        {
            return new DefeatClansAchievementsController(p_args, _expeditions);
        }
    }
}
