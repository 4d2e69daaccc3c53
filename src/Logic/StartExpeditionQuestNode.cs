/*
 * Quest node that counts how many times expeditions of one definition start running while the node
 * is enabled, and completes at _amount. Each start increments a saved counter and publishes an
 * update, and publishes process once the count reaches the target. The objective text shows the
 * expedition's name alongside the clamped progress.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Raids.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    [NodeGroup("Raids")]
    public class StartExpeditionQuestNode : QuestNode
    {
        private static readonly string _key = "start_expedition";
        /// <summary>
        /// Compared by reference against each changed expedition's Definition, so only that exact
        /// asset counts.
        /// </summary>
        [SerializeField] private ExpeditionDefintionSO _expeditionDefinition;
        [SerializeField][Min(1)] private int _amount = 1;

        private IRaidsSceneManager _raidsManager;
        private int _counter;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _raidsManager = p_playerContainer.Scene.GetElement<IRaidsSceneManager>();
        }

        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            _raidsManager.OnExpeditionStateChanged += ExpeditionStateChangedHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            _raidsManager.OnExpeditionStateChanged -= ExpeditionStateChangedHandler;
        }

        protected override void ResetData()
        {
            _counter = 0;
        }

        private void ExpeditionStateChangedHandler(ExpeditionController p_expeditionController)
        {
            // Events for other expeditions are dropped before any state is inspected.
            if (_expeditionDefinition != p_expeditionController.Definition) return;
            // Only the change into Running counts; finishing an expedition, and the raid roll of a
            // running one, fire the same event and are ignored.
            if (p_expeditionController.State != ExpeditionState.Running || p_expeditionController.IsRaided) return;
            
            // Example: amount 2; the first start gives 1 and an update, the second gives 2 and
            // also publishes process.
            _counter++;
            PublishOnUpdate();
            if (_counter >= _amount)
            {
                PublishOnProcess();
            }
        }

        public override string GetObjectiveText()
        {
            // Format arguments are the expedition name, then the count clamped to the target, then
            // the target.
            return string.Format(LocalizationManager.GetLocalizedText("Quests", _key), _expeditionDefinition.Name, Mathf.Min(_amount, _counter), _amount);
        }

        protected override string SaveRegisterGuid()
        {
            return "b3178da7-9fbf-4b16-89ef-90e10b95af71";
        }

        protected override void OnSave(ISaveRegisterController p_register)
        {
            // Stored under key 0 and restored from the same key in OnLoad.
            p_register.SetValue(0u, _counter, true);
        }

        protected override void OnLoad(ILoadRegisterController p_register)
        {
            _counter = p_register.GetValue<int>(0u, true);
        }

    }
}
