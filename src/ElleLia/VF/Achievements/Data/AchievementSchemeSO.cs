using ElleLia.VF.Achievements.Logic;
using UnityEngine;

namespace ElleLia.VF.Achievements.Data
{
    /// <summary>
    /// Asset describing one achievement; it creates the controller that watches for it.
    /// </summary>
    public abstract class AchievementSchemeSO : ScriptableObject
    {
        public AchievementController CreateController(AchievementControllerArgs p_args)
        {
            return OnCreateController(p_args);
        }

        protected abstract AchievementController OnCreateController(AchievementControllerArgs p_args);
    }
}
