/*
 * Runs the raid side of a scene. It keeps a roster of warriors drawn from settlers, one
 * SectorController per sector in the database with its expeditions, a set of boats that carry
 * running expeditions, and a pool of reward item stacks. Game-time events from the date-time
 * manager drive warrior experience and sector ticks. Sector and expedition events flow back here
 * to free boats, collect rewards and notify listeners. Warrior points feed the happiness manager,
 * both as a protection modifier and as per-settler wage penalties. InitializeElement must run
 * first, since it builds the sectors and fetches the managers every other method uses;
 * DisposeElement undoes those subscriptions, and Save and Load persist everything through one
 * register with child registers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Core.Statistics.Data;
using ElleLia.Core.Tools.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Construction.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Features.Interaction;
using ElleLia.VF.Gods.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Equipment;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Notification.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Save.Logic;
using ElleLia.VF.Settlement.Data;
using ElleLia.VF.Settlement.Logic;
using DG.Tweening;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Raids.Logic
{
    /// <summary>
    /// Works as a scene logic element and as a global happiness modifier. It registers itself with
    /// the happiness manager in InitializeElement and removes itself in DisposeElement.
    /// </summary>
    public class RaidsSceneManager : LogicManager<ISceneContainer>, IRaidsSceneManager, IGlobalHappinessModifier
    {
        private readonly ExpeditionsDatabaseSO _expeditionsDatabase;
        private readonly ExpeditionSectorsDatabaseSO _sectorsDatabase;
        private readonly WarriorRankDatabaseSO _warriorRanksDatabase;
        private readonly WorkSceneConfigSO _workSceneConfig;
        private readonly BoatsController _boatsController;

        private ITaxesSceneManager _taxesManager;
        private ISaveSceneManager _saveManager;
        private ISettlersSceneManager _settlersManager;
        private IHappinessSceneManager _happinessManager;
        private IDateTimeSceneManager _dateTimeManager;
        private IConstructionSceneManager _constructionManager;
        private INotificationSceneManager _notificationManager;

        /// <summary>
        /// Created in InitializeElement, so it is null until then. StartExpedition reads its
        /// Penalty, and Save and Load hand it its own child register.
        /// </summary>
        private RaidsWageController _wageController;

        /// <summary>
        /// Set only by ConstructionBuiltHandler, once the configured recruiting construction is
        /// built, and read by the canBeRecruited dialogue function. Nothing in this class sets it
        /// back to false.
        /// </summary>
        private bool _isRecruitingEnabled;

        /// <summary>
        /// SortWarriors keeps this grouped by rank after each add or promotion; warriors restored
        /// by Load are appended without sorting.
        /// </summary>
        private readonly List<WarriorController> _warriors = new List<WarriorController>();
        private readonly List<SectorController> _sectors = new List<SectorController>();

        /// <summary>
        /// Pending expedition rewards. Stackable items share one stack per item id, while each
        /// non-stackable item gets its own stack of one.
        /// </summary>
        private readonly List<ItemStack> _rewards = new List<ItemStack>();

        /// <summary>
        /// Game minutes counted toward the next warrior experience period. The remainder carries
        /// over between ticks and is stored in save slot 5.
        /// </summary>
        private ulong _experienceTimer;

        /// <summary>
        /// When false, GetHappinessModifier returns 0 without computing warrior points.
        /// </summary>
        public bool EnabledHappinessModifier { get; set; } = true;

        public event Action<WarriorController> OnWarriorAdded;
        public event Action<WarriorController> OnWarriorRemoved;
        public event Action<WarriorController> OnWarriorPromoted;

        public event Action<ExpeditionController> OnExpeditionStateChanged;
        public event Action<ExpeditionController> OnExpeditionStarting;
        public event Action<ExpeditionController> OnExpeditionStarted;
        public event Action<ExpeditionSectorSO> OnSectorUnlocked;

        public event Action OnInitializeSectors;

        public event Action OnRewardsUpdate;

        /// <summary>
        /// Subscribers supply bonuses that GetPowerPointsModifier, GetDefencePointsModifier and
        /// GetExpeditionTimeModifier turn into multipliers, which are applied when an expedition
        /// starts.
        /// </summary>
        public event FloatDelegate OnGetPowerPointsModifier;
        public event FloatDelegate OnGetDefencePointsModifier;
        public event FloatDelegate OnGetExpeditionTimeModifier;

        public RaidsSceneConfigSO Config { get; }

        public IReadOnlyList<WarriorController> Warriors => _warriors;

        public BoatsController BoatsController => _boatsController;

        public RaidsWageController WageController => _wageController;

        /// <summary>
        /// Returns the live list rather than a copy. Only AddRewards, UpdateRewards and loading
        /// raise OnRewardsUpdate.
        /// </summary>
        public List<ItemStack> Rewards => _rewards;

        public List<SectorController> Sectors => _sectors;

        public RaidsSceneManager(ISceneContainer p_container, RaidsSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;

            // The three databases and the work scene config are fetched once here. They supply
            // warrior ranks, sector and expedition definitions, and experience settings.
            _expeditionsDatabase = Container.Project.Databases.GetElement<ExpeditionsDatabaseSO>(true);
            _sectorsDatabase = Container.Project.Databases.GetElement<ExpeditionSectorsDatabaseSO>(true);
            _warriorRanksDatabase = Container.Project.Databases.GetElement<WarriorRankDatabaseSO>(true);

            _workSceneConfig = Container.ResolveFromZenject<WorkSceneConfigSO>();
            _boatsController = new BoatsController(1);
        }



        public void InitializeElement()
        {
            // Sectors are built before Load is subscribed just below, so _sectors is already full
            // whenever Load matches saved sectors by definition id.
            InitializeSectorsControllers();

            _dateTimeManager = Container.GetElement<IDateTimeSceneManager>(true);
            _dateTimeManager.OnTimeLapse += TimeLapseHandler;
            // The per-minute event and the bulk time-lapse event both lead into the same ticking,
            // so skipped time still grants experience and advances sectors.
            _dateTimeManager.Day.OnMinutesAdded += TimeMinutesAddedHandler;

            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(Config.SaveReference, Save, Load);

            _taxesManager = Container.GetElement<ITaxesSceneManager>(true);

            _settlersManager = Container.GetElement<ISettlersSceneManager>(true);
            // Lets the settlers manager ask whether a settler is a warrior; IsSettlerWarrior
            // answers.
            _settlersManager.OnIsSettlerWarrior += IsSettlerWarrior;

            _happinessManager = Container.GetElement<IHappinessSceneManager>(true);
            // Two hooks: a per-settler wage penalty through GetWarriorHappinessModifier, and this
            // object as a global protection modifier.
            _happinessManager.OnGetSettlerHappinessModifiers += GetWarriorHappinessModifier;
            _happinessManager.AddHappinessModifier(this);

            _constructionManager = Container.GetElement<IConstructionSceneManager>(true);
            _constructionManager.OnConstructionBuilt += ConstructionBuiltHandler;

            _notificationManager = Container.GetElement<INotificationSceneManager>(true);

            // Exposes three functions to Dialogue System Lua, so conversations can recruit the
            // current interlocutor, check whether they are recruited and check whether recruiting
            // is unlocked. DisposeElement unregisters them by the same names.
            Lua.RegisterFunction("recruitWarrior", this, SymbolExtensions.GetMethodInfo(() => Lua_recruitWarrior()));
            Lua.RegisterFunction("isWarriorRecruited", this, SymbolExtensions.GetMethodInfo(() => Lua_isWarriorRecruited()));
            Lua.RegisterFunction("canBeRecruited", this, SymbolExtensions.GetMethodInfo(() => Lua_canBeRecruited()));

            _wageController = new RaidsWageController(Config, _taxesManager, this);

            // Recruiting all settlers at startup runs in a coroutine one frame later, not inline.
            Container.GetElement<ICoroutinesSceneManager>(true).StartCoroutine(LateInitializeElement(), this);
        }

        public void DisposeElement()
        {
            // Drops all subscribers of the warrior events and the three modifier events. After
            // this, the modifier getters return their neutral value of 1.
            OnWarriorAdded = null;
            OnWarriorRemoved = null;
            OnWarriorPromoted = null;
            OnGetPowerPointsModifier = null;
            OnGetDefencePointsModifier = null;
            OnGetExpeditionTimeModifier = null;

            _wageController.Dispose();
            _boatsController.Dispose();

            // Disposes every sector controller and empties _sectors.
            DisposeSectorsControllers();

            _saveManager.UnsubscribeRegister(Config.SaveReference, Save, Load);

            _happinessManager?.RemoveHappinessModifier(this);
            _happinessManager.OnGetSettlerHappinessModifiers -= GetWarriorHappinessModifier;
            _settlersManager.OnIsSettlerWarrior -= IsSettlerWarrior;
            _constructionManager.OnConstructionBuilt -= ConstructionBuiltHandler;

            _dateTimeManager.OnTimeLapse -= TimeLapseHandler;
            _dateTimeManager.Day.OnMinutesAdded -= TimeMinutesAddedHandler;

            Lua.UnregisterFunction("recruitWarrior");
            Lua.UnregisterFunction("isWarriorRecruited");
            Lua.UnregisterFunction("canBeRecruited");
        }

        /// <summary>
        /// Waits one frame after InitializeElement. Then, only when the config asks for it, it
        /// turns every alive settler into a warrior through AddWarrior, which skips anyone already
        /// recruited.
        /// </summary>
        private IEnumerator LateInitializeElement()
        {
            yield return null;

            if (!Config.RecruitAllSettlersAtStartup)
                yield break;

            foreach (ISettlerAiManager settler in Container.GetElement<ISettlementSceneManager>(true).Settlers.AliveSettlers)
                AddWarrior(settler);
        }

        /// <summary>
        /// Handles per-minute game time; the byte count widens to ulong for TickWarriors.
        /// </summary>
        private void TimeMinutesAddedHandler(byte p_minutes)
        {
            TickWarriors(p_minutes);

            foreach (SectorController sector in _sectors)
                sector.Tick(p_minutes);
        }

        /// <summary>
        /// Skipped time arrives as one delta, so each sector gets one large Tick and TickWarriors
        /// may run several experience periods in a single call.
        /// </summary>
        private void TimeLapseHandler(ulong p_deltaMinutes)
        {
            TickWarriors(p_deltaMinutes);

            foreach (SectorController sector in _sectors)
                sector.Tick(p_deltaMinutes);
        }

        /// <summary>
        /// Grants attribute experience once per full experience period. Example with a 60-minute
        /// period: a timer of 50 plus 100 minutes gives 150, the loop runs twice and 30 is left.
        /// Warriors on an expedition get nothing for that period.
        /// </summary>
        private void TickWarriors(ulong p_minutes)
        {
            _experienceTimer += p_minutes;
            // The config's experience period must be positive; with 0 this loop would never end.
            while (_experienceTimer >= _workSceneConfig.WarriorsExperiencePeriod.TotalMinutes)
            {
                _experienceTimer -= _workSceneConfig.WarriorsExperiencePeriod.TotalMinutes;
                foreach (WarriorController warriorController in _warriors)
                {
                    if (warriorController.IsOnExpedition)
                        continue;

                    // Scales experience down for warriors recruited less than a period ago.
                    // Example: recruited at minute 1000, now minute 1030, period 60 gives 30/60 =
                    // 0.5, so half the experience. Anyone recruited a full period ago or earlier
                    // gets factor 1. Every pass of the while loop uses the same current minute.
                    float periodFactor = (float)(_dateTimeManager.Day.TotalGameMinutes - warriorController.BecomingWarriorMinute) / _workSceneConfig.WarriorsExperiencePeriod.TotalMinutes;
                    periodFactor = Mathf.Min(periodFactor, 1);

                    warriorController.Settler.Attributes.AddAttributePoint(_workSceneConfig.WarriorsPowerAttribute, _workSceneConfig.WarriorsPowerAttributeExperience * periodFactor);
                    warriorController.Settler.Attributes.AddAttributePoint(_workSceneConfig.WarriorsDefenceAttribute, _workSceneConfig.WarriorsDefenceAttributeExperience * periodFactor);
                }
            }
        }

        #region Points

        /// <summary>
        /// Recomputes and stores a warrior's power from level, the power attribute, rank and all
        /// four equipment slots. Example: level 2, attribute level 3, modifier 1.5 and rank power 4
        /// give (2 + 3) * 1.5 + 4 = 11.5. A main weapon adding 2 with percentage 1.2 then gives
        /// (11.5 + 2) * 1.2 = 16.2.
        /// </summary>
        public void UpdateWarriorPowerPoints(WarriorController p_warriorController)
        {
            float powerPointsModifier = Config.PointsConfig.GetPowerPointsModifier(p_warriorController.Level);

            int attributeLevel = p_warriorController.Settler.Attributes.GetAttributeLevel(_workSceneConfig.WarriorsPowerAttribute);

            float powerPoints = (p_warriorController.Level + attributeLevel) * powerPointsModifier + p_warriorController.Rank.PowerPoints;

            powerPoints = ModifyByStatisticValue(powerPoints, p_warriorController.MainWeapon, RaidsSceneConfigSO.PowerPointsStatisticId);
            powerPoints = ModifyByStatisticValue(powerPoints, p_warriorController.SecondWeapon, RaidsSceneConfigSO.PowerPointsStatisticId);

            powerPoints = ModifyByStatisticValue(powerPoints, p_warriorController.Armor, RaidsSceneConfigSO.PowerPointsStatisticId);
            powerPoints = ModifyByStatisticValue(powerPoints, p_warriorController.Shield, RaidsSceneConfigSO.PowerPointsStatisticId);

            p_warriorController.PowerPoints = powerPoints;
        }

        /// <summary>
        /// Uses the same formula as power, but with the defence attribute, rank defence and the
        /// defence statistic. Only armor and shield modify defence; weapons do not.
        /// </summary>
        public void UpdateWarriorDefencePoints(WarriorController p_warriorController)
        {
            float defencePointsModifier = Config.PointsConfig.GetDefencePointsModifier(p_warriorController.Level);

            int attributeLevel = p_warriorController.Settler.Attributes.GetAttributeLevel(_workSceneConfig.WarriorsDefenceAttribute);

            float defencePoints = (p_warriorController.Level + attributeLevel) * defencePointsModifier + p_warriorController.Rank.DefensePoints;

            defencePoints = ModifyByStatisticValue(defencePoints, p_warriorController.Armor, RaidsSceneConfigSO.DefencePointsStatisticId);
            defencePoints = ModifyByStatisticValue(defencePoints, p_warriorController.Shield, RaidsSceneConfigSO.DefencePointsStatisticId);

            p_warriorController.DefencePoints = defencePoints;
        }

        /// <summary>
        /// Applies the first modifier entry whose statistic id matches and returns at once, so
        /// later entries with the same id are ignored. The percentage sum is raised to at least 1,
        /// so it can only increase the value. An empty slot, or no matching entry, leaves the value
        /// unchanged.
        /// </summary>
        private float ModifyByStatisticValue(float p_value, IEquippableItem p_equipable, UintID p_statisticId)
        {
            if (p_equipable == null)
                return p_value;

            foreach (StatModifiersReference modifiersReference in p_equipable.StatModifiers)
            {
                if (!modifiersReference.StatID.Equals(p_statisticId))
                    continue;

                float modifierAdd = modifiersReference.SumModifiersValue();
                float modifierMult = Mathf.Max(1, modifiersReference.SumModifiersPercentage());

                return (p_value + modifierAdd) * modifierMult;
            }

            return p_value;
        }

        /// <summary>
        /// Refreshes every warrior's power before summing, so the total reflects current levels and
        /// equipment. Warriors on expeditions are included, and an empty roster gives 0.
        /// </summary>
        public float GetTotalPowerPoints()
        {
            float totalPowerPoints = 0;

            foreach (WarriorController warriorController in _warriors)
            {
                UpdateWarriorPowerPoints(warriorController);

                totalPowerPoints += warriorController.PowerPoints;
            }

            return totalPowerPoints;
        }

        #endregion

        #region Sectors

        /// <summary>
        /// Builds one controller per sector in the database, each with that sector's expeditions.
        /// It subscribes to each controller's events and unlocks startup sectors, then raises
        /// OnInitializeSectors once, after all controllers exist.
        /// </summary>
        private void InitializeSectorsControllers()
        {
            foreach (ExpeditionSectorSO sectorSO in _sectorsDatabase.Elements)
            {
                ExpeditionDefintionSO[] elementsBySector = _expeditionsDatabase.GetElementsBySector(sectorSO);

                SectorController sectorController = new SectorController(Config, sectorSO, elementsBySector);

                sectorController.OnExpeditionStateChanged += ExpeditionStateChangedHandler;
                sectorController.OnSectorUnlocked += SectorUnlockedHandler;
                sectorController.OnSectorDone += SectorDoneHandler;

                _sectors.Add(sectorController);

                // Handlers are attached before Unlock, so any event Unlock raises already reaches
                // this manager.
                if (sectorSO.UnlockAtStartup)
                    sectorController.Unlock();
            }

            OnInitializeSectors?.Invoke();
        }

        private void DisposeSectorsControllers()
        {
            foreach (SectorController sectorController in _sectors)
                sectorController.Dispose();

            _sectors.Clear();
        }

        /// <summary>
        /// Frees the expedition's boat whenever the expedition leaves the Running state. Rewards
        /// are collected when it is done or resetting without a loss. Both happen before
        /// OnExpeditionStateChanged, so listeners see the updated boats and rewards.
        /// </summary>
        private void ExpeditionStateChangedHandler(SectorController p_sectorController, ExpeditionController p_expeditionController)
        {
            if (p_expeditionController.State != ExpeditionState.Running)
            {
                BoatController boat = _boatsController.GetBoat(p_expeditionController);
                if (boat != null)
                    boat.Expedition = null;
            }

            if (p_expeditionController.IsDone || p_expeditionController.IsResetting)
            {
                if (!p_expeditionController.IsLose)
                    AddRewards(p_expeditionController);
            }

            OnExpeditionStateChanged?.Invoke(p_expeditionController);
        }

        private void SectorUnlockedHandler(SectorController p_sectorController)
        {
            ExpeditionSectorSO sector = p_sectorController.Definition;

            OnSectorUnlocked?.Invoke(sector);
        }

        /// <summary>
        /// Chains sectors: finishing one unlocks the sector its definition names. That sector must
        /// be among _sectors, because the lookup result is used directly.
        /// </summary>
        private void SectorDoneHandler(SectorController p_sectorController)
        {
            ExpeditionSectorSO unlockSector = p_sectorController.Definition.UnlockSector;

            if (unlockSector == null)
                return;

            GetSectorController(unlockSector).Unlock();
        }

        /// <summary>
        /// Searches linearly by definition reference and returns null when no sector controller
        /// matches.
        /// </summary>
        public SectorController GetSectorController(ExpeditionSectorSO p_sectorDefinition)
        {
            foreach (SectorController sectorController in _sectors)
            {
                if (sectorController.Definition == p_sectorDefinition)
                    return sectorController;
            }

            return null;
        }

        #endregion

        #region Expedition

        /// <summary>
        /// Merges an expedition's reward into the pending pool. Example: a stackable reward of 5
        /// for an item already held as a stack of 3 makes that stack 8. A non-stackable reward with
        /// amount 3 adds three new stacks of 1.
        /// </summary>
        private void AddRewards(ExpeditionController p_expeditionController)
        {
            foreach ((ItemSchemeSO scheme, int amount) in p_expeditionController.Reward)
            {
                // Non-stackable items each get their own stack of one, one stack per unit of the
                // reward's amount.
                if (!scheme.Data.CanBeStacked)
                {
                    for (int i = 0; i < amount; i++)
                    {
                        Item item = scheme.CreateEntityInstance(Container, 0, "", true);
                        _rewards.Add(new ItemStack(Container, item, 1));
                    }
                    continue;
                }

                // Stackable entries are matched by comparing the item's id with the scheme's
                // element id, so each item type has one stack.
                ItemStack itemStack = _rewards.FirstOrDefault(stack => stack.Item.ID.GetUintID() == scheme.ElementID);
                if (itemStack != null)
                {
                    itemStack.Amount += amount;
                    continue;
                }

                Item itemEntity = scheme.CreateEntityInstance(Container, 0, "", true);
                _rewards.Add(new ItemStack(Container, itemEntity, amount));
            }

            OnRewardsUpdate?.Invoke();
        }

        /// <summary>
        /// Replaces the whole pool with new stacks built from the given stacks' items and amounts,
        /// then raises OnRewardsUpdate once.
        /// </summary>
        public void UpdateRewards(List<ItemStack> p_itemStacks)
        {
            _rewards.Clear();

            foreach (ItemStack item in p_itemStacks)
            {
                ItemStack itemStack = new ItemStack(Container, item.Item, item.Amount);
                _rewards.Add(itemStack);
            }

            OnRewardsUpdate?.Invoke();
        }

        /// <summary>
        /// Returns false with no side effects when the definition has no controller, no boat is
        /// free or the expedition cannot start. OnExpeditionStarting is raised only after all three
        /// checks pass.
        /// </summary>
        public bool StartExpedition(ExpeditionDefintionSO p_definition, ExpeditionCreationParameters p_parameters)
        {
            ExpeditionController expeditionController = GetExpeditionController(p_definition);
            if (expeditionController == null)
                return false;

            BoatController boatController = _boatsController.GetFreeBoat();
            if (boatController == null)
                return false;

            if (!expeditionController.CanStart)
                return false;

            OnExpeditionStarting?.Invoke(expeditionController);

            // The wage penalty is multiplied with the bonus multiplier, as the waiting view shows.
            p_parameters.PowerPointsModifier = _wageController.Penalty * GetPowerPointsModifier();
            p_parameters.DefencePointsModifier = _wageController.Penalty * GetDefencePointsModifier();
            // The time modifier gets no wage penalty.
            p_parameters.TimeModifier = GetExpeditionTimeModifier();
            expeditionController.Start(p_parameters);
            // Subscribed only on a successful start and unsubscribed in the handler or on a stop, so
            // each run notifies once.
            expeditionController.OnDone += ExpeditionDoneHandler;

            // The boat holds the expedition until it leaves Running, when
            // ExpeditionStateChangedHandler frees it.
            boatController.Expedition = expeditionController;

            // Starting changes which warriors are at home, so happiness is recalculated.
            _happinessManager.ForceHappinessCalculation(false);

            OnExpeditionStarted?.Invoke(expeditionController);

            return true;
        }

        /// <summary>
        /// Plays the return sound on the player object and prints a localized notification.
        /// Unsubscribing first makes the notification fire once per start.
        /// </summary>
        private void ExpeditionDoneHandler(ExpeditionController p_controller)
        {
            p_controller.OnDone -= ExpeditionDoneHandler;

            Config.WarriorsReturnedNotificationSfx?.Post(Container.Project.Player.GameObject);

            _notificationManager.Print(new DefaultNotification(Config.WarriorsReturnedNotification.GetLocalizedString(), Config.WarriorsReturnedIcon));
        }

        /// <summary>
        /// Returns false if the expedition is unknown or its Stop call fails. Otherwise it removes
        /// the done handler, frees the boat and recalculates happiness.
        /// </summary>
        public bool StopExpedition(ExpeditionDefintionSO p_definition)
        {
            ExpeditionController expeditionController = GetExpeditionController(p_definition);
            if (expeditionController == null)
                return false;

            if (!expeditionController.Stop())
                return false;

            expeditionController.OnDone -= ExpeditionDoneHandler;

            BoatController boatController = _boatsController.GetBoat(expeditionController);

            if (boatController != null)
                boatController.Expedition = null;

            _happinessManager.ForceHappinessCalculation(false);

            return true;
        }

        /// <summary>
        /// Only forwards to the controller's Cancel; boats, handlers and happiness are not touched
        /// here.
        /// </summary>
        public bool CancelExpedition(ExpeditionDefintionSO p_definition)
        {
            ExpeditionController expeditionController = GetExpeditionController(p_definition);
            if (expeditionController == null)
                return false;

            return expeditionController.Cancel();
        }

        /// <summary>
        /// Finds the expedition through its definition's sector; a null definition gives null.
        /// </summary>
        public ExpeditionController GetExpeditionController(ExpeditionDefintionSO p_definition)
        {
            if (p_definition == null)
                return null;

            return GetSectorController(p_definition.Sector).GetExpeditionController(p_definition);
        }

        /// <summary>
        /// Builds a new list on each call, in sector order.
        /// </summary>
        public List<ExpeditionController> GetAllExpeditionControllers()
        {
            List<ExpeditionController> controllers = new List<ExpeditionController>();
            foreach (SectorController sector in _sectors)
                controllers.AddRange(sector.Expeditions);

            return controllers;
        }

        #endregion

        #region Warriors

        /// <summary>
        /// Adds a settler as a warrior at the first rank in the rank database, computes the
        /// warrior's points, sorts the roster and recalculates happiness. Returns false for a
        /// settler who is already a warrior.
        /// </summary>
        public bool AddWarrior(ISettlerAiManager p_settler)
        {
            if (HasWarrior(p_settler))
                return false;

            WarriorRankSO warriorRank = _warriorRanksDatabase.Elements[0];

            WarriorController warriorController = new WarriorController(p_settler, warriorRank, Config, _workSceneConfig);

            UpdateWarriorPowerPoints(warriorController);
            UpdateWarriorDefencePoints(warriorController);
            warriorController.OnWarriorPromoted += WarriorPromotedHandler;

            _warriors.Add(warriorController);
            OnWarriorAdded?.Invoke(warriorController);

            SortWarriors();
            _happinessManager.ForceHappinessCalculation(false);

            // The settler leaves its current workplace. From then on, taking any workplace makes
            // WorkplaceChangedHandler remove it as a warrior. The cast expects the workplace
            // element to be a WorkplaceAiManager.
            WorkplaceAiManager workplaceSettlerManager = p_settler.Container.GetElement<IWorkplaceAiManager>(true) as WorkplaceAiManager;

            workplaceSettlerManager.OnWorkplaceChanged += WorkplaceChangedHandler;

            workplaceSettlerManager.Workplace?.SettlersController.RemoveSettler(workplaceSettlerManager);

            return true;
        }

        /// <summary>
        /// Returns false when the settler is not a warrior. Otherwise it unhooks the promotion and
        /// workplace handlers, raises OnWarriorRemoved and recalculates happiness. The settler is
        /// not returned to any workplace.
        /// </summary>
        public bool RemoveWarrior(ISettlerAiManager p_settler)
        {
            WarriorController warriorController = GetWarrior(p_settler);
            if (warriorController == null)
                return false;

            if (!_warriors.Remove(warriorController))
                return false;

            warriorController.OnWarriorPromoted -= WarriorPromotedHandler;

            OnWarriorRemoved?.Invoke(warriorController);

            _happinessManager.ForceHappinessCalculation(false);

            p_settler.Container.GetElement<IWorkplaceAiManager>(true).OnWorkplaceChanged -= WorkplaceChangedHandler;

            return true;
        }

        public WarriorController GetWarrior(ISettlerAiManager p_settler)
        {
            foreach (WarriorController warriorController in _warriors)
            {
                if (warriorController.Settler == p_settler)
                    return warriorController;
            }

            return null;
        }

        public bool HasWarrior(ISettlerAiManager p_settler)
        {
            return GetWarrior(p_settler) != null;
        }

        public int GetWarriorsAmount()
        {
            return _warriors.Count;
        }

        public int GetFreeWarriorsAmount()
        {
            // Counts warriors whose IsOnExpedition is false.
            return _warriors.Where(x => !x.IsOnExpedition).Count();
        }

        public int GetWarriorsAmount(WarriorRankSO p_rank)
        {
            int amount = 0;
            foreach (WarriorController warriorController in _warriors)
            {
                if (warriorController.Rank == p_rank)
                    amount++;
            }

            return amount;
        }

        /// <summary>
        /// Walks ranks from the last database entry to the first, moving each warrior of that rank
        /// to the front. The result groups warriors by rank, with the first database rank at the
        /// front. Example: with ranks R0 and R1, [R1a, R0a, R1b] becomes [R0a, R1b, R1a]. Warriors
        /// whose rank is not in the database end up behind all others.
        /// </summary>
        private void SortWarriors()
        {
            for (int i = _warriorRanksDatabase.Elements.Length - 1; i >= 0; i--)
            {
                WarriorRankSO warriorRank = _warriorRanksDatabase.Elements[i];

                for (int j = 0; j < _warriors.Count; j++)
                {
                    WarriorController warriorController = _warriors[j];

                    if (warriorController.Rank != warriorRank)
                        continue;

                    // Moving the warrior from index j to 0 shifts earlier items up by one and
                    // leaves later items in place, so j++ still reaches the next unchecked
                    // warrior.
                    _warriors.Remove(warriorController);
                    _warriors.Insert(0, warriorController);
                }
            }
        }

        #endregion

        /// <summary>
        /// Only the blueprint set as Config.ConstructionToRecruit unlocks recruiting; any other
        /// construction is ignored.
        /// </summary>
        private void ConstructionBuiltHandler(IConstruction p_construction)
        {
            if (p_construction.Blueprint != Config.ConstructionToRecruit)
                return;

            _isRecruitingEnabled = true;
        }

        /// <summary>
        /// A rank change alters both point totals and the sort position. Points are refreshed and
        /// the roster re-sorted before listeners hear of the promotion.
        /// </summary>
        private void WarriorPromotedHandler(WarriorController p_warriorController)
        {
            UpdateWarriorDefencePoints(p_warriorController);
            UpdateWarriorPowerPoints(p_warriorController);

            SortWarriors();

            OnWarriorPromoted?.Invoke(p_warriorController);
            _happinessManager.ForceHappinessCalculation(false);
        }

        /// <summary>
        /// Gives 0 for a settler who is not a warrior; otherwise it floors unpaid period * pay
        /// factor * configured penalty. Example: 3 * 0.5 * 2 = 3, while a product of 2.5 floors to
        /// 2.
        /// </summary>
        private int GetWarriorHappinessModifier(ISettlerAiManager p_settler)
        {
            WarriorController warriorController = GetWarrior(p_settler);
            if (warriorController == null)
                return 0;

            float wagePayFactor = warriorController.WagePayFactor;
            return Mathf.FloorToInt(warriorController.UnpaidPeriod * wagePayFactor * Config.HappinessWagePenalty);
        }

        private void Lua_recruitWarrior()
        {
            // Dialogue recruitment acts on whichever settler the player is interacting with, and
            // does nothing when that target is not a settler.
            ISettlerAiManager interlocutor = GetCurrentInterlocutor();
            if (interlocutor == null)
                return;

            AddWarrior(interlocutor);
        }

        private bool Lua_isWarriorRecruited()
        {
            ISettlerAiManager interlocutor = GetCurrentInterlocutor();
            if (interlocutor == null)
                return false;

            return HasWarrior(interlocutor);
        }

        /// <summary>
        /// Reports only whether recruiting is unlocked, not whether this settler is already a
        /// warrior.
        /// </summary>
        private bool Lua_canBeRecruited()
        {
            return _isRecruitingEnabled;
        }

        /// <summary>
        /// Reads the player's current interaction and returns null when the interactable's
        /// container has no settler element. An interaction must be in progress.
        /// </summary>
        private ISettlerAiManager GetCurrentInterlocutor()
        {
            IInteractable interactable = Container.Project.Player.GetElement<IInteractionPlayerManager>(true).CurrentInteraction.Interactable;
            ISettlerAiManager settler = interactable.Container.GetElement<ISettlerAiManager>(false);

            if (settler == null)
                return null;

            return settler;
        }

        /// <summary>
        /// The config turns the alive settler count and the points of warriors at home into the
        /// protection modifier. The log line shows power, defence and their sum.
        /// </summary>
        public int GetHappinessModifier(HappinessSceneConfigSO p_happinessConfig)
        {
            if (!EnabledHappinessModifier)
                return 0;

            int settlersCount = _settlersManager.AliveSettlers.Count;
            int warriorsPoints = GetWarriorsPointsInSettlement(out int defencePoints, out int powerPoints);
            int protectionModifier = p_happinessConfig.GetProtectionModifier(settlersCount, warriorsPoints);
            Debug.Log($"Protection Happiness Modifier ({protectionModifier}) Power ({powerPoints}) Defence ({defencePoints}) Total ({warriorsPoints})");

            return p_happinessConfig.GetProtectionModifier(settlersCount, warriorsPoints);
        }

        /// <summary>
        /// Counts only warriors who are not listed in any boat's expedition. Each warrior's points
        /// are cast to int before adding, so 3.7 and 2.6 add up to 5, not 6. Returns defence plus
        /// power, and also outputs each of them separately.
        /// </summary>
        private int GetWarriorsPointsInSettlement(out int p_defence, out int p_power)
        {
            p_defence = 0;
            p_power = 0;
            foreach (WarriorController warrior in _warriors)
            {
                // Stays true unless the warrior is found aboard a boat's expedition; only warriors
                // left at true are counted.
                bool isOnExpedition = true;
                foreach (BoatController boat in _boatsController.Boats)
                {
                    if (boat.Expedition == null || !boat.Expedition.Warriors.Contains(warrior))
                        continue;

                    isOnExpedition = false;
                    break;
                }

                if (!isOnExpedition)
                    continue;

                p_power += (int)warrior.PowerPoints;
                p_defence += (int)warrior.DefencePoints;
            }

            return p_defence + p_power;
        }

        private bool IsSettlerWarrior(ISettlerAiManager p_settler)
        {
            return _warriors.Any(warrior => warrior.Settler == p_settler);
        }

        /// <summary>
        /// Returns 1 plus what the subscribers return. With no subscribers the event is null, so
        /// the multiplier is 1.
        /// </summary>
        public float GetPowerPointsModifier()
        {
            float modifier = OnGetPowerPointsModifier?.InvokeAllMembers() ?? 0;
            return 1 + modifier;
        }

        public float GetDefencePointsModifier()
        {
            float modifier = OnGetDefencePointsModifier?.InvokeAllMembers() ?? 0;
            return 1 + modifier;
        }

        public float GetExpeditionTimeModifier()
        {
            // Subscribers return time reductions; with none the sum is 0 and the multiplier is
            // exactly 1. The result is never below 0.
            float modifier = OnGetExpeditionTimeModifier?.InvokeAllMembers() ?? 0;
            return Mathf.Max(0, 1 - modifier);
        }

        /// <summary>
        /// Fires on workplace changes of recruited settlers. A warrior who gains a workplace stops
        /// being a warrior, while losing one changes nothing.
        /// </summary>
        private void WorkplaceChangedHandler(WorkplaceAiManager p_workplaceSettlerManager)
        {
            if (HasWarrior(p_workplaceSettlerManager.Settler) && p_workplaceSettlerManager.Workplace != null)
                RemoveWarrior(p_workplaceSettlerManager.Settler);
        }

        /// <summary>
        /// Writes six slots: warrior register ids, a map from sector register id to sector
        /// definition id, reward register ids, the wage register id, each boat's expedition
        /// definition id and the experience timer. Each warrior, sector, reward stack and the wage
        /// controller saves itself through its own runtime register callback. Load reads the same
        /// slot numbers, so the two must stay in step.
        /// </summary>
        private void Save(ISaveRegisterController p_register)
        {
            ItemsDatabaseSO itemsDatabase = Container.Project.Databases.GetDatabasesOfType<ItemsDatabaseSO>(true).First();

            p_register.RemoveAllRuntimeElements();

            Guid[] warriorRegisterIds = new Guid[_warriors.Count];
            Dictionary<Guid, UintID> sectorRegisterIds = new Dictionary<Guid, UintID>();
            Guid[] rewardsRegisterIds = new Guid[_rewards.Count];
            for (int i = 0; i < _warriors.Count; i++)
            {
                WarriorController warriorController = _warriors[i];

                Guid warriorRegisterId = p_register.CreateRuntimeRegister("328457ed-33cf-4045-88aa-ac3cfd583a79");
                warriorRegisterIds[i] = warriorRegisterId;

                p_register.SubscribeRuntimeRegisterSaveCallback(warriorRegisterId, warriorController.Save);
            }
            for (int i = 0; i < _sectors.Count; i++)
            {
                SectorController element = _sectors[i];

                Guid sectorRegisterID = p_register.CreateRuntimeRegister("3c4ff4db-27d0-4743-81bc-d5a4202376a4");
                sectorRegisterIds[sectorRegisterID] = element.Definition.ElementID;

                p_register.SubscribeRuntimeRegisterSaveCallback(sectorRegisterID, element.Save);
            }
            for (int i = 0; i < _rewards.Count; i++)
            {
                ItemStack itemStack = _rewards[i];

                Guid itemStackRegisterId = p_register.CreateRuntimeRegister("451e793c-5952-4aeb-a1de-0c97e9f911ef");
                rewardsRegisterIds[i] = itemStackRegisterId;

                // The lambda captures the per-iteration itemStack, so each callback saves its own
                // stack.
                p_register.SubscribeRuntimeRegisterSaveCallback(itemStackRegisterId, register => itemStack.Save(register, itemsDatabase));
            }

            Guid wageRegisterId = p_register.CreateRuntimeRegister("94eac433-810f-4d3a-aec3-0647fa6f1aab");
            p_register.SubscribeRuntimeRegisterSaveCallback(wageRegisterId, _wageController.Save);

            // An empty boat is stored as the default id, which Load treats as having no
            // expedition.
            UintID[] boatsExpeditions = _boatsController.Boats
                .Select(boat => boat.Expedition?.Definition.ElementID ?? default)
                .ToArray();

            p_register.SetValue(0, warriorRegisterIds);
            p_register.SetValue(1, sectorRegisterIds);
            p_register.SetValue(2, rewardsRegisterIds);
            p_register.SetValue(3, wageRegisterId);
            p_register.SetValue(4, boatsExpeditions);
            p_register.SetValue(5, _experienceTimer);
        }

        /// <summary>
        /// Reads the six slots written by Save and subscribes a load callback for each child
        /// register. Warriors, sectors and rewards are rebuilt inside those callbacks, while boats
        /// are reattached here directly.
        /// </summary>
        private void Load(ILoadRegisterController p_register)
        {
            ItemsDatabaseSO itemsDatabase = Container.Project.Databases.GetDatabasesOfType<ItemsDatabaseSO>(true).First();

            Guid[] warriorRegisterIds = p_register.GetValue<Guid[]>(0, true);
            Dictionary<Guid, UintID> sectorRegisterIds = p_register.GetValue<Dictionary<Guid, UintID>>(1, true);
            Guid[] rewardsRegisterIds = p_register.GetValue<Guid[]>(2, true);
            Guid wageRegisterId = p_register.GetValue<Guid>(3, true);
            UintID[] boatsExpeditions = p_register.GetValue<UintID[]>(4, true);
            _experienceTimer = p_register.GetValue<ulong>(5, true);

            foreach (Guid warriorRegisterId in warriorRegisterIds)
            {
                p_register.SubscribeRuntimeRegisterLoadCallback(warriorRegisterId, register =>
                {
                    // A warrior that cannot be restored comes back null and is skipped. Restored
                    // warriors get the same hooks AddWarrior gives, including leaving their
                    // workplace.
                    WarriorController warriorController = WarriorController.CreateAndLoad(register, Container, Config, _workSceneConfig);
                    if (warriorController == null)
                        return;

                    _warriors.Add(warriorController);
                    warriorController.OnWarriorPromoted += WarriorPromotedHandler;

                    WorkplaceAiManager workplaceSettlerManager = warriorController.Settler.Container.GetElement<IWorkplaceAiManager>(true) as WorkplaceAiManager;

                    workplaceSettlerManager.OnWorkplaceChanged += WorkplaceChangedHandler;

                    workplaceSettlerManager.Workplace?.SettlersController.RemoveSettler(workplaceSettlerManager);
                });
            }
            // Sectors are matched by definition id rather than by position. A saved sector missing
            // from the database is logged and skipped.
            foreach ((Guid sectorRegisterID, UintID sectorID) in sectorRegisterIds)
            {
                SectorController sector = _sectors.FirstOrDefault(sector => sector.Definition.ElementID == sectorID);

                if (sector == null)
                {
                    Debug.LogError($"Failed to get sector with definition ID \"{sectorID}\"!");
                    continue;
                }

                // Each sector loads with the current warrior list passed in.
                p_register.SubscribeRuntimeRegisterLoadCallback(sectorRegisterID, register => sector.Load(register, Container, _warriors));
            }
            foreach (Guid rewardsRegisterId in rewardsRegisterIds)
            {
                p_register.SubscribeRuntimeRegisterLoadCallback(rewardsRegisterId,
                    register => ItemStack.CreateAndLoad(register, Container, itemsDatabase, itemStack =>
                    {
                        _rewards.Add(itemStack);

                        OnRewardsUpdate?.Invoke();
                    }));
            }

            p_register.SubscribeRuntimeRegisterLoadCallback(wageRegisterId, _wageController.Load);

            // Stops at the shorter of the boat list and the saved array.
            for (int i = 0; i < _boatsController.Boats.Count && i < boatsExpeditions.Length; i++)
            {
                UintID expeditionId = boatsExpeditions[i];
                if (expeditionId == default)
                {
                    _boatsController.Boats[i].Expedition = null;
                    continue;
                }

                ExpeditionController expeditionController = null;
                foreach (SectorController sectorController in _sectors)
                {
                    // Searches every sector for the saved definition id; the first match wins.
                    expeditionController = sectorController.GetExpeditionController(boatsExpeditions[i]);
                    if (expeditionController != null)
                        break;
                }

                if (expeditionController == null)
                {
                    Debug.LogError($"Failed to get expedition controller!");
                    continue;
                }

                _boatsController.Boats[i].Expedition = expeditionController;
                // A restored expedition gets the done handler again, so its return notification
                // still appears after loading.
                expeditionController.OnDone += ExpeditionDoneHandler;
            }
        }
    }
}
