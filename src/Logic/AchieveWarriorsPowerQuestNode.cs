/*
 * Tracks the raids scene manager's total warrior power and completes the quest once it reaches
 * _powerPoints. While enabled, the node subscribes to every warrior's promotion and equipment
 * events: warriors present at enable time are hooked up straight away, and later ones through the
 * manager's add and remove events. Every change recomputes the total from the manager rather than
 * adjusting a running sum, so nothing drifts as warriors come and go. OnDisabled undoes the
 * per-warrior and manager subscriptions in the same order.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.Core.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    [NodeGroup("Raids")]
    public class AchieveWarriorsPowerQuestNode : QuestNode
    {
        /// <summary>
        /// Target total power; Min(1) clamps the inspector value to at least 1.
        /// </summary>
        [SerializeField][Min(1)] private float _powerPoints = 1;

        private IRaidsSceneManager _raidsManager;
        /// <summary>
        /// Last total read from the manager, shown through GetLocalizedArgs; it is always
        /// overwritten, never incremented.
        /// </summary>
        private float _counter;

        protected override void OnInitialize(IObjectContainer p_playerContainer)
        {
            _raidsManager = p_playerContainer.Scene.GetElement<IRaidsSceneManager>();
        }
        protected override void OnEnabled(IObjectContainer p_playerContainer)
        {
            // Warriors that already exist raise no add event, so they are replayed through the add
            // handler to subscribe to them and take an initial reading.
            foreach (var w in _raidsManager.Warriors)
            {
                WarriorAddedHandler(w);
            }
            _raidsManager.OnWarriorAdded += WarriorAddedHandler;
            _raidsManager.OnWarriorRemoved += WarriorRemovedHandler;
        }

        protected override void OnDisabled(IObjectContainer p_playerContainer)
        {
            // Mirrors OnEnabled so no warrior keeps calling into a disabled node.
            foreach (var w in _raidsManager.Warriors)
            {
                WarriorRemovedHandler(w);
            }
            _raidsManager.OnWarriorAdded -= WarriorAddedHandler;
            _raidsManager.OnWarriorRemoved -= WarriorRemovedHandler;
        }

        protected override void ResetData()
        {
            // The argument is ignored by the update handler; this just re-reads the current total,
            // so a reset node starts from the live value, not zero.
            WarriorUpdatedHandler(null);
        }

        /// <summary>
        /// Takes a fresh reading first, then listens for the two changes that can alter this
        /// warrior's power.
        /// </summary>
        private void WarriorAddedHandler(WarriorController p_warriorController)
        {
            WarriorUpdatedHandler(p_warriorController);

            p_warriorController.OnWarriorPromoted += WarriorUpdatedHandler;
            p_warriorController.OnWarriorEquipmentChanged += WarriorUpdatedHandler;
        }

        private void WarriorRemovedHandler(WarriorController p_warriorController)
        {
            // Once the quest is done, removals no longer recompute or publish; the warrior is
            // still unsubscribed.
            if(IsDone == false)
            {
                WarriorUpdatedHandler(p_warriorController);
            }

            p_warriorController.OnWarriorPromoted -= WarriorUpdatedHandler;
            p_warriorController.OnWarriorEquipmentChanged -= WarriorUpdatedHandler;
        }

        /// <summary>
        /// Example: target 50, total 48 publishes only an update; an equipment change raising it to
        /// 52 also publishes process, and so does every later recompute while the total stays at or
        /// above 50.
        /// </summary>
        private void WarriorUpdatedHandler(WarriorController p_warriorController)
        {
            _counter = _raidsManager.GetTotalPowerPoints();
            PublishOnUpdate();
            if (_counter >= _powerPoints)
            {
                PublishOnProcess();
            }
        }

        protected override object[] GetLocalizedArgs()
        {
            return new object[] { _counter, _powerPoints};
        }
      
        protected override string SaveRegisterGuid()
        {
            return null;
        }
    }
}
