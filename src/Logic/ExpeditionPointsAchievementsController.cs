/*
 * Achievement that unlocks when an expedition starts with both power and defence at or above the
 * configured thresholds.
 */
using ElleLia.VF.Achievements.Logic;

namespace ElleLia.VF.Raids.Logic
{
    internal sealed class ExpeditionPointsAchievementsController : AchievementController
    {
        private readonly float _powerPoints;
        private readonly float _defencePoints;

        private RaidsSceneManager _raidsSceneManager;

        public ExpeditionPointsAchievementsController(AchievementControllerArgs p_args, float p_powerPoints, float p_defencePoints) : base(p_args)
        {
            _powerPoints = p_powerPoints;
            _defencePoints = p_defencePoints;
        }

        public override void Initialize()
        {
            _raidsSceneManager = Container.GetElement<RaidsSceneManager>();
        }

        public override void Dispose() { }

        public override void AttachEvents()
        {
            // Hooked only while events are attached, so expeditions started before that are not
            // seen.
            _raidsSceneManager.OnExpeditionStarted += OnExpeditionStartedHandler;
        }

        public override void DetachEvents()
        {
            _raidsSceneManager.OnExpeditionStarted -= OnExpeditionStartedHandler;
        }

        private void OnExpeditionStartedHandler(ExpeditionController p_controller)
        {
            // Both limits are inclusive and must hold together. With thresholds of 100 and 50, an
            // expedition with 120 power and exactly 50 defence unlocks, but one with 120 and 49
            // does not.
            if (p_controller.PowerPoints >= _powerPoints && p_controller.DefencePoints >= _defencePoints)
            {
                Unlock();
            }
        }
    }
}
