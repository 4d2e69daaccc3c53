/*
 * Runs one sector of expeditions. It builds a controller for each expedition definition with the
 * difficulty the config assigns, indexes them by element ID, and forwards their ticks and state
 * events. A sector starts locked; Unlock opens it along with the expeditions that have no
 * blockers, and each won expedition then unlocks those whose blockers allow it. When a win finds
 * no expedition still locked, OnSectorDone is raised. Save and Load give each expedition its own
 * runtime register, which is matched back to it by definition ID.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Raids.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public class SectorController
    {
        internal const string SAVE_REGISTER_ID = "3c4ff4db-27d0-4743-81bc-d5a4202376a4";

        public event Action<SectorController, ExpeditionController> OnExpeditionStateChanged;
        public event Action<SectorController> OnSectorDone;
        public event Action<SectorController> OnSectorUnlocked;

        private readonly List<ExpeditionController> _expeditions = new();
        /// <summary>
        /// Keyed by definition element ID; an ID used twice makes Dictionary.Add throw during
        /// construction.
        /// </summary>
        private readonly Dictionary<uint, ExpeditionController> _idToExpedition = new();

        private readonly RaidsSceneConfigSO _config;

        private readonly ExpeditionSectorSO _definition;

        private bool _isLocked = true;

        public ExpeditionSectorSO Definition => _definition;
        public List<ExpeditionController> Expeditions => _expeditions;

        public bool IsLocked => _isLocked;

        public SectorController(RaidsSceneConfigSO p_config, ExpeditionSectorSO p_definition, ExpeditionDefintionSO[] p_expeditionsDefinitions)
        {
            _config = p_config;

            _definition = p_definition;
            CreateControllers(p_expeditionsDefinitions);
        }

        public void Dispose()
        {
            // Events are cleared so outside listeners are released along with the sector.
            OnExpeditionStateChanged = null;
            OnSectorDone = null;
            OnSectorUnlocked = null;

            foreach (ExpeditionController expedition in _expeditions) expedition.Dispose();
            _expeditions.Clear();

            _idToExpedition.Clear();
        }

        internal void Tick(ulong p_minutes = 1)
        {
            foreach (ExpeditionController expedition in _expeditions) expedition.Tick(p_minutes);
        }

        /// <summary>
        /// Only expeditions with an empty BlockedBy list open here; the rest wait for
        /// TryUnlockExpeditionsAndNextSector after a win. The event fires even if the sector was
        /// already unlocked.
        /// </summary>
        public void Unlock()
        {
            _isLocked = false;

            foreach (ExpeditionController expedition in _expeditions)
            {
                if (expedition.Definition.BlockedBy.Length == 0) expedition.Unlock();
            }

            OnSectorUnlocked?.Invoke(this);
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a definition from another sector, while the
        /// UintID overload below returns null instead.
        /// </summary>
        public ExpeditionController GetExpeditionController(ExpeditionDefintionSO p_definition) => _idToExpedition[p_definition.ElementID.Value];

        public ExpeditionController GetExpeditionController(UintID p_definitionID) => _idToExpedition.GetValueOrDefault(p_definitionID.Value);

        private void CreateControllers(ExpeditionDefintionSO[] p_expeditionsDefinitions)
        {
            foreach (ExpeditionDefintionSO expedition in p_expeditionsDefinitions) CreateController(expedition);
        }

        private void CreateController(ExpeditionDefintionSO p_expeditionDefinition)
        {
            ExpeditionDifficulty difficulty = _config.GetExpeditionDifficulty(p_expeditionDefinition);
            ExpeditionController expedition = new(p_expeditionDefinition, difficulty, _config);
            AssignControllerEvents(expedition);

            _expeditions.Add(expedition);
            _idToExpedition.Add(p_expeditionDefinition.ElementID.Value, expedition);
        }

         #region Events
         
        private void AssignControllerEvents(ExpeditionController p_controller)
        {
            p_controller.OnStarted += ExpeditionStateChanged;
            p_controller.OnStopped += ExpeditionStateChanged;
            p_controller.OnResetted += ExpeditionStateChanged;
            p_controller.OnRaided += ExpeditionStateChanged;
            // OnDone is subscribed for the state event before the done handler, so sector
            // listeners hear the finish before any unlocking happens.
            p_controller.OnDone += ExpeditionStateChanged;

            p_controller.OnDone += ExpeditionDoneHandler;
        }

        private void ExpeditionStateChanged(ExpeditionController p_expeditionController)
        {
            OnExpeditionStateChanged?.Invoke(this, p_expeditionController);
        }

        private void ExpeditionDoneHandler(ExpeditionController p_expeditionController)
        {
            // A lost expedition unlocks nothing and cannot complete the sector.
            if (!p_expeditionController.IsLose) TryUnlockExpeditionsAndNextSector();
        }

         #endregion

        private void TryUnlockExpeditionsAndNextSector()
        {
            // This is set before any unlocking in the same pass, so a pass that opens the last
            // locked expeditions does not finish the sector. Example: if A blocks B, winning A
            // opens B with no done event, and winning B then finds nothing locked and raises
            // OnSectorDone.
            bool containsLockedExpedition = false;
            foreach (ExpeditionController expedition in _expeditions)
            {
                if (!expedition.IsLocked) continue;
                containsLockedExpedition = true;
                
                bool mayBeUnlocked = true;
                foreach (ExpeditionDefintionSO blocking in expedition.Definition.BlockedBy)
                {
                    // An expedition stays locked while any of its blockers is lost or still
                    // running; only blockers that came back won do not hold it back.
                    ExpeditionController blocker = _idToExpedition[blocking.ElementID.Value];
                    if(!blocker.IsLose && !blocker.IsRunning) continue;
                    mayBeUnlocked = false;
                    break;
                }
                
                if (mayBeUnlocked) expedition.Unlock();
            }

            if (containsLockedExpedition == false) OnSectorDone?.Invoke(this);
        }

        #region Save/Load

        internal void Save(ISaveRegisterController p_register)
        {
            // Maps each expedition's runtime register to its definition ID, so Load can find the
            // right controller whatever the list order.
            Dictionary<Guid, UintID> expeditionIDs = new();
            for (int i = 0; i < _expeditions.Count; i++)
            {
                ExpeditionController expedition = _expeditions[i];

                Guid register = p_register.CreateRuntimeRegister("402027e5-4340-47d6-b11c-5f32b12ad433");
                // The expedition writes its own state into that register through this callback
                // rather than here.
                p_register.SubscribeRuntimeRegisterSaveCallback(register, expedition.Save);
                expeditionIDs[register] = expedition.Definition.ElementID;
            }

            p_register.SetValue(0u, _isLocked, true);

            p_register.SetValue(1u, expeditionIDs, true);
        }

        internal void Load(ILoadRegisterController p_register, ISceneContainer p_container, List<WarriorController> p_warriorsList)
        {

            bool locked = p_register.GetValue<bool>(0u, true);

            // Saved IDs with no matching expedition in this sector are logged and skipped, and
            // expeditions missing from the save get no load callback.
            foreach (var (register, definitonId) in p_register.GetValue<Dictionary<Guid,UintID>>(1u, true))
            {
                if (_idToExpedition.TryGetValue(definitonId.Value, out ExpeditionController expedition))
                {
                    p_register.SubscribeRuntimeRegisterLoadCallback(register, register => expedition.Load(register, p_container, p_warriorsList));
                }
                else
                {
                    Debug.LogError($"Failed to get expedition with ID \"{definitonId}\"");
                }
                
            }

            // Unlocking after the loop opens the unblocked expeditions again and raises
            // OnSectorUnlocked; a locked save leaves the default locked state as it is.
            if (!locked) Unlock();
        }

         #endregion
    }
}
