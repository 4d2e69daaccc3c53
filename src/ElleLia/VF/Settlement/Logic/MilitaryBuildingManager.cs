/*
 * Adds expedition bonuses to the military building. Each built upgrade adds its experience or
 * silver value to one of two running totals. When the raids scene announces an expedition and the
 * building's expedition table is in interaction, getters for those totals are attached to that
 * expedition, which adds them into its multipliers. The getters are removed when the expedition
 * stops or finishes. As parts of the building are built, the first plate and table managers found
 * are captured. The plate's interaction query answers whether construction is BUILDED, and its
 * building query returns this manager.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    public class MilitaryBuildingManager : BuildingObjectManager<MilitaryObjectConfigSO>, IMilitaryBuildingManager, IBuildingChestable
    {
        private readonly IRaidsSceneManager _raidsSceneManager;

        private IBuildingPlateObjectManager _plateManager;
        private IExpeditionTableObjectManager _tableManager;

        /// <summary>
        /// Both totals start at zero, and each built upgrade of the matching kind adds its value.
        /// </summary>
        private float _expeditionExperienceModifier;
        private float _expeditionSilverModifier;

        public MilitaryBuildingManager(IObjectContainer p_container, MilitaryObjectConfigSO p_config) : base(p_container, p_config)
        {
            _raidsSceneManager = p_container.Scene.GetElement<IRaidsSceneManager>();
            // Subscribed in the constructor, so the handler can fire before a table has been
            // built; with no table yet there is no bonus.
            _raidsSceneManager.OnExpeditionStarting += ExpeditionStartingHandler;
        }

        public override void InitializeElement()
        {
            base.InitializeElement();

            Construction.AddBuiltUpgradeListener<ExpeditionExperienceUpgradeDefinitionSO>(ExperienceUpgradeBuiltHandler);
            Construction.AddBuiltUpgradeListener<ExpeditionSilverUpgradeDefinitionSO>(SilverUpgradeBuiltHandler);
        }

        /// <summary>
        /// Runs for each built object. The null checks on the fields keep the first plate and table
        /// found, so later ones are ignored and the plate's handlers are added only once.
        /// </summary>
        protected override void FunctionalObjectBuilt(FunctionalObject p_fo, ElleLia.Core.Architecture.Logic.ObjectInstaller p_objInstaller)
        {
            IExpeditionTableObjectManager tableManager = p_objInstaller.ObjectContainer.GetElement<IExpeditionTableObjectManager>();
            IBuildingPlateObjectManager plateManager = p_objInstaller.ObjectContainer.GetElement<IBuildingPlateObjectManager>();

            if (_plateManager == null && plateManager != null)
            {
                _plateManager = plateManager;

                _plateManager.OnCanInteract += () => Construction.State == ConstructionState.BUILDED;
                _plateManager.OnGetBuilding += () => this;
            }

            if (_tableManager == null && tableManager != null)
            {
                _tableManager = tableManager;
            }
        }

        private void ExpeditionStartingHandler(ExpeditionController p_controller)
        {
            // With no table yet, or a table that is not in interaction, the expedition gets no
            // bonus getters.
            if (_tableManager == null || !_tableManager.IsOnInteraction)
            {
                return;
            }

            // The expedition adds each getter's value to 1, so an experience total of 0.25 from
            // upgrades of 0.1 and 0.15 gives a multiplier of 1.25 when this is the only
            // subscriber.
            p_controller.OnGetExperienceMultiplier += GetExperienceModifier;
            p_controller.OnGetSilverRewardMultiplier += GetSilverModifier;

            // Hooked to both endings so the getters are removed whichever comes first; the handler
            // also unhooks itself from both, so it runs once.
            p_controller.OnStopped += UnattachExpeditionEvents;
            p_controller.OnDone += UnattachExpeditionEvents;
        }

        private void UnattachExpeditionEvents(ExpeditionController p_controller)
        {
            p_controller.OnGetExperienceMultiplier -= GetExperienceModifier;
            p_controller.OnGetSilverRewardMultiplier -= GetSilverModifier;

            p_controller.OnStopped -= UnattachExpeditionEvents;
            p_controller.OnDone -= UnattachExpeditionEvents;
        }

        private void ExperienceUpgradeBuiltHandler(ExpeditionExperienceUpgradeDefinitionSO p_definition)
        {
            _expeditionExperienceModifier += p_definition.ExperienceModifier;
        }

        private void SilverUpgradeBuiltHandler(ExpeditionSilverUpgradeDefinitionSO p_definition)
        {
            _expeditionSilverModifier += p_definition.SilverFromExpeditionModifier;
        }

        private float GetExperienceModifier()
        {
            return _expeditionExperienceModifier;
        }

        private float GetSilverModifier()
        {
            return _expeditionSilverModifier;
        }
    }
}
