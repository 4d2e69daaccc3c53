/*
 * Achievement that unlocks once every expedition in its configured list has been won. It hooks the
 * done event of each expedition controller the raids scene manager reports, both when events are
 * attached and after each sector initialization. It records the definition of every expedition
 * that ends without a loss. The won set is saved as element IDs, rebuilt from the expedition
 * database on load, and emptied on reset.
 */
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Logic;
using ElleLia.VF.Raids.Data;
using System.Linq;
using System.Collections.Generic;
using System;

namespace ElleLia.VF.Raids.Logic
{
    internal sealed class DefeatClansAchievementsController : AchievementController
    {
        private readonly ExpeditionDefintionSO[] _expeditions;
        /// <summary>
        /// A set, so winning the same expedition twice counts once.
        /// </summary>
        private readonly HashSet<ExpeditionDefintionSO> _wonExpedition = new HashSet<ExpeditionDefintionSO>();
        private RaidsSceneManager _raidsSceneManager;

        public DefeatClansAchievementsController(AchievementControllerArgs p_args, ExpeditionDefintionSO[] p_expeditions) : base(p_args)
        {
            _expeditions = p_expeditions;
        }

        public override void Initialize()
        {
            _raidsSceneManager = Container.GetElement<RaidsSceneManager >();
        }

        public override void Dispose() { }

        public override void AttachEvents()
        {
            // Removing before adding keeps a single subscription if attach runs more than once.
            _raidsSceneManager.OnInitializeSectors -= InitializeSectorsHandler;
            _raidsSceneManager.OnInitializeSectors += InitializeSectorsHandler;

            // Called at once so controllers that already exist are hooked without waiting for the
            // next sector initialization.
            InitializeSectorsHandler();
        }

        public override void DetachEvents()
        {
            _raidsSceneManager.OnInitializeSectors -= InitializeSectorsHandler;

            foreach (ExpeditionController controller in _raidsSceneManager.GetAllExpeditionControllers())
            {
                controller.OnDone -= ExpeditionDoneHandler;
            }
        }

        private void InitializeSectorsHandler()
        {
            foreach (ExpeditionController controller in _raidsSceneManager.GetAllExpeditionControllers())
            {
                // Same remove-then-add pattern, so a controller reported by several
                // initializations is hooked once.
                controller.OnDone -= ExpeditionDoneHandler;
                controller.OnDone += ExpeditionDoneHandler;
            }
        }

        protected override void OnReset()
        {
            _wonExpedition.Clear();
        }

        private void ExpeditionDoneHandler(ExpeditionController p_controller)
        {
            if (!p_controller.IsLose)
            {
                _wonExpedition.Add(p_controller.Definition);
            }

            // The check runs after every done event, lost ones included. With an empty list All is
            // true, so the first finished expedition unlocks.
            if (_expeditions.All(expedition => _wonExpedition.Contains(expedition)))
            {
                Unlock();
            }
        }

        #region Save/Load

        public override string GetSaveRegisterID() { return "e5876104-0d09-47ac-b9ee-4395301b8b74"; }

        public override void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0, _wonExpedition.Select(expedition => expedition.ElementID).ToArray());
        }

        public override void Load(ILoadRegisterController p_register)
        {
            var wonExpeditionElementIDs = p_register.GetValue<Core.Architecture.Data.UintID[]>(0);
            ExpeditionsDatabaseSO expeditionDatabase = Container.Project.Databases.GetElement<ExpeditionsDatabaseSO>();

            foreach (var elementID in wonExpeditionElementIDs)
            {
                var expedition = expeditionDatabase.GetElementByID(elementID);

                // An ID with no matching definition is logged and skipped, and the remaining IDs
                // still load.
                if (expedition == null)
                {
                    UnityEngine.Debug.LogError(string.Format("Failed to load expedition with ID {0}", elementID));
                    continue;
                }

                _wonExpedition.Add(expedition);
            }
        }

        #endregion
    }
}
