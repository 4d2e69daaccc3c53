/*
 * Runs the expedition table object: it keeps the table's pawns, sector maps, sounds and loot chest
 * in step with the raids scene manager, and offers the table as an interactable. Expedition state
 * changes attach or detach boat pawns through an ExpeditionTableBoatsController and play start,
 * win or fail sounds. The chest inventory and the manager's reward list are mirrored both ways,
 * and each direction briefly unhooks the other so an update does not echo back. Around a save
 * load, all manager and tick events are detached first, then reattached and resynced afterwards.
 * Only one interaction exists at a time, and the table's virtual camera is on only while that
 * interaction is running.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Audio.Logic;
using ElleLia.Core.Time.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Save.Logic;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    internal class ExpeditionTableObjectManager : Core.Architecture.Logic.LogicManager<IObjectContainer>, IExpeditionTableObjectManager
    {        
        private readonly ISaveProjectManager _saveManager;
        private readonly ITimeProjectManager _timeManager;

        private readonly IRaidsSceneManager _raidsManager;
        private readonly ISceneAudioManager _audioManager;

        private readonly ExpeditionTableObjectData _data;
        /// <summary>
        /// Collected once in the constructor from this object's children and handed to the boats
        /// controller whenever a pawn is attached.
        /// </summary>
        private readonly ExpeditionTablePawn[] _expeditionTablePawns;

        private IInventoryObjectManager _chestInventoryManager;
        private ExpeditionTableBoatsController _boatsController;
        private ExpeditionTableInteraction _interaction;

        /// <summary>
        /// Reference of the last unlocked sector met by EnableUnlockedSectors; it is kept between
        /// calls and decides which sector map stays visible.
        /// </summary>
        private ExpeditionTableSectorReference _lastEnabledReferences;

        #region IInteractableObjectManager
        public string InteractableName => _data.Name.GetLocalizedString();
        public bool CanBeSelected => true;
        /// <summary>
        /// True from a successful TryCreateInteraction until FinishInteraction clears the field.
        /// </summary>
        public bool IsOnInteraction => _interaction != null;
        public event System.Action OnInteractableUpdate;
        #endregion

        #region IDetectable
        public Transform DetectableTransform => Container.GameObject.transform;
        #endregion

        public InteractionDefinitionSO InteractionDefinition { get; }

        /// <summary>
        /// Only resolves dependencies and child pawns; the boats controller and all event hooks are
        /// created in InitializeElement.
        /// </summary>
        public ExpeditionTableObjectManager(IObjectContainer p_container, ExpeditionTableObjectData p_data)
            : base(p_container)
        {
            _data = p_data;

            _saveManager = Container.Scene.Project.GetElement<ISaveProjectManager>();
            _timeManager = Container.Scene.Project.GetElement<ITimeProjectManager>();

            _raidsManager = Container.Scene.GetElement<IRaidsSceneManager>();
            _audioManager = Container.Scene.GetElement<ISceneAudioManager>();            

            InteractionDefinition = FindInteractionDefinition();
            _expeditionTablePawns = Container.GameObject.GetComponentsInChildren<ExpeditionTablePawn>();            
        }

        #region IInitializeElement
        /// <summary>
        /// The boats controller must exist before InitializeExpeditions, because replaying a state
        /// change calls into it. Sectors are enabled last, after all handlers are in place.
        /// </summary>
        public void InitializeElement()
        {
            _boatsController = new ExpeditionTableBoatsController(_raidsManager, _data);

            _saveManager.OnBeforeGameplayLoad += SaveLoadingHandler;
            _saveManager.OnPostGameplayLoad += SaveLoadedHandler;

            AttachEvents();
            InitializeExpeditions();
            InitializeChest();

            // If a load is already under way, the events just attached are detached again, so that
            // the coming OnPostGameplayLoad attaches them once rather than twice.
            if (_saveManager.IsLoadingGame) SaveLoadingHandler();

            EnableUnlockedSectors();
        }
        #endregion

        #region IDisposeElement
        public void DisposeElement()
        {
            // Disposal mirrors InitializeElement; the chest unhook is guarded because
            // InitializeChest may have returned without a chest.
            _boatsController.Dispose();

            _saveManager.OnBeforeGameplayLoad -= SaveLoadingHandler;
            _saveManager.OnPostGameplayLoad -= SaveLoadedHandler;

            UnattachEvents();

            if (_chestInventoryManager != null) _chestInventoryManager.OnInventoryUpdate -= ChestInventoryUpdateHandler;
        }
        #endregion

        #region Initialization
        private void AttachEvents()
        {
            _timeManager.OnCustomTick += TickHandler;
            _raidsManager.OnExpeditionStateChanged += ExpeditionStateChangedHandler;
            
            _raidsManager.OnRewardsUpdate += RefreshItemsInChest;

            _raidsManager.OnSectorUnlocked += SectorUnlockedHandler;
        }

        private void UnattachEvents()
        {
            _timeManager.OnCustomTick -= TickHandler;
            _raidsManager.OnExpeditionStateChanged -= ExpeditionStateChangedHandler;
            
            _raidsManager.OnRewardsUpdate -= RefreshItemsInChest;

            _raidsManager.OnSectorUnlocked -= SectorUnlockedHandler;
        }

        /// <summary>
        /// Busy boats have no state-change event waiting to be handled, so each boat's expedition
        /// is fed through the handler to place pawns and play sounds as if the change had just
        /// happened. Free boats are skipped.
        /// </summary>
        private void InitializeExpeditions()
        {
            foreach (var boat in _raidsManager.BoatsController.Boats)
            {
                if (boat.IsFree == false) ExpeditionStateChangedHandler(boat.Expedition);
            }
        }

        private void InitializeChest()
        {
            var chest = _data.LootChestInstaller.ObjectContainer;

            // With no chest container, _chestInventoryManager stays null and the chest is never
            // refreshed here; RefreshItemsInChest then does nothing.
            if (chest == null) return;

            // gets container and subscribes event
            _chestInventoryManager = chest.GetElement<IInventoryObjectManager>();
            _chestInventoryManager.OnInventoryUpdate += ChestInventoryUpdateHandler;

            // First fill, so the chest shows the manager's current rewards before any update
            // arrives.
            RefreshItemsInChest();
        }
        #endregion

        #region Handlers
        private void TickHandler()
        {
            _boatsController.Tick();
        }

        /// <summary>
        /// There are three cases. A running expedition that is not raided gets a pawn and the start
        /// sound. A running expedition that is raided does nothing here. An expedition that is not
        /// running plays the fail sound if IsLose, otherwise the win sound, and then has its pawn
        /// detached.
        /// </summary>
        private void ExpeditionStateChangedHandler(ExpeditionController p_expeditionController)
        {
            if (p_expeditionController.IsRunning)
            {
                if (p_expeditionController.IsRaided == false)
                {
                    _boatsController.AttachPawn(p_expeditionController, _expeditionTablePawns);

                    _audioManager.Post(_data.StartRaid, Container.GameObject);
                }
            }
            else
            {
                _audioManager.Post(p_expeditionController.IsLose ? _data.FailRaid : _data.WinRaid, Container.GameObject);

                _boatsController.DettachPawn(p_expeditionController);
            }
        }

        private void SectorUnlockedHandler(ExpeditionSectorSO p_sector)
        {
            EnableUnlockedSectors();
        }
        #endregion

        #region Functionality

        /// <summary>
        /// Each sector's pawn group and map are active exactly when the sector is unlocked; sectors
        /// with no table reference are skipped. The stored reference's map is shown when the
        /// current sector is locked and hidden when it is unlocked, so only the last unlocked
        /// sector's map stays visible. Example, order A, B, C with A and B unlocked and C locked: A
        /// is shown and stored; B hides A's map, is stored and shown; C shows B's map again and
        /// hides itself. Result: A's map is off, B's map is on, and both pawn groups are on.
        /// </summary>
        private void EnableUnlockedSectors()
        {
            foreach (var sector in _raidsManager.Sectors)
            {
                var reference = GetSectorReferences(sector.Definition);

                if (reference is null) continue;

                _lastEnabledReferences?.MapTransform.gameObject.SetActive(sector.IsLocked);

                if (sector.IsLocked == false)
                {
                    _lastEnabledReferences = reference;
                }

                reference.PawnsGroup.gameObject.SetActive(!sector.IsLocked);
                reference.MapTransform.gameObject.SetActive(!sector.IsLocked);
            }
        }

        /// <summary>
        /// Linear search by reference equality of the sector asset; returns null when no table
        /// reference exists for it.
        /// </summary>
        private ExpeditionTableSectorReference GetSectorReferences(ExpeditionSectorSO p_sector)
        {
            foreach (var reference in _data.SectorsReferences)
            {
                if (reference.Sector == p_sector)
                {
                    return reference;
                }
            }
            return null;
        }
        #endregion

        #region IInteractableObjectManager
        /// <summary>
        /// Relies on TryCreateInteraction having set _interaction first; the camera turns on only
        /// when that interaction reports it has started.
        /// </summary>
        public void AssignToInteraction()
        {
            _interaction.OnStartInteraction += InteractionStartedHandler;
        }      

        /// <summary>
        /// Only one interaction at a time: while one exists, further calls return false with a null
        /// out value.
        /// </summary>
        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;

            if (_interaction != null) return false;

            _interaction = new ExpeditionTableInteraction(p_instigator, this);
            p_interaction = _interaction;

            return true;
        }
        #endregion

        #region Interaction        
        /// <summary>
        /// Clearing the field is what lets the next TryCreateInteraction succeed.
        /// </summary>
        internal void FinishInteraction()
        {
            _interaction.FinishInteraction();
            _interaction = null;

            _data.VirtualCamera.gameObject.SetActive(false);
        }

        private void InteractionStartedHandler()
        {
            _data.VirtualCamera.gameObject.SetActive(true);
        }
        #endregion

        #region Chest Functionality
        /// <summary>
        /// Rebuilds the chest from the manager's rewards by removing everything and re-adding each
        /// stack. The chest handler is unhooked meanwhile, so that if RemoveAll or Add raise
        /// OnInventoryUpdate, a half-rebuilt chest is not pushed back to the manager as the new
        /// rewards.
        /// </summary>
        private void RefreshItemsInChest()
        {
            if (_chestInventoryManager == null) return;

            _chestInventoryManager.OnInventoryUpdate -= ChestInventoryUpdateHandler;

            _chestInventoryManager.RemoveAll();

            foreach (var stack in _raidsManager.Rewards)
            {
                _chestInventoryManager.Add(stack.Item, stack.Amount);
            }

            _chestInventoryManager.OnInventoryUpdate += ChestInventoryUpdateHandler;
        }

        /// <summary>
        /// This is the opposite direction: player changes to the chest become the manager's
        /// rewards. RefreshItemsInChest is unhooked during the call, so that if UpdateRewards
        /// raises OnRewardsUpdate, the chest is not rebuilt from the list it just produced.
        /// </summary>
        private void ChestInventoryUpdateHandler()
        {
            _raidsManager.OnRewardsUpdate -= RefreshItemsInChest;

            _raidsManager.UpdateRewards(_chestInventoryManager.GetAllStacks());

            _raidsManager.OnRewardsUpdate += RefreshItemsInChest;
        }
        #endregion

        #region Loading
        /// <summary>
        /// During a load the manager's state is being replaced, so state, reward, sector and tick
        /// events are ignored until loading finishes.
        /// </summary>
        private void SaveLoadingHandler()
        {
            UnattachEvents();
        }
        /// <summary>
        /// After loading, events are reattached and the pawns and chest are resynced, because
        /// changes made during the load were not handled.
        /// </summary>
        private void SaveLoadedHandler()
        {
            AttachEvents();

            InitializeExpeditions();
            RefreshItemsInChest();
        }
        #endregion

        #region Getters
        /// <summary>
        /// Looks up this table's interaction definition by a fixed ID in the project's interactions
        /// database.
        /// </summary>
        private InteractionDefinitionSO FindInteractionDefinition()
        {
            // get interactions database
            return Container.Scene.Project.Databases.GetElement<InteractionsDatabaseSO>().GetElementByID(458778);
        }
        #endregion
    }
}
