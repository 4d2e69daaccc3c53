using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Achievements.Logic
{
    /// <summary>
    /// What a scheme passes to the achievement controller it creates.
    /// </summary>
    public class AchievementControllerArgs
    {
        public ISceneContainer Container { get; }

        public AchievementControllerArgs(ISceneContainer p_container)
        {
            Container = p_container;
        }
    }
}
