/*
 * Runs one expedition through its states: Waiting, then Running while Tick counts minutes down,
 * then Resetting, Done or back to Waiting. Start totals the warriors' points, derives a winning
 * chance and draws the reward. Halfway through the run, Tick rolls the raid that decides win or
 * loss. When the timer reaches zero, Done hands out experience and equipment wear and frees the
 * warriors. Subscribers to the three float events supply additive bonuses for experience, silver
 * and timer speed. Save and Load use twelve numbered slots that must stay in matching order.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.Helpers;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Raids.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public class ExpeditionController
    {
        /// <summary>
        /// Reward entries whose item element ID equals this value are scaled by the silver
        /// multiplier in DrawRewards.
        /// </summary>
        private const uint SILVER_ITEM_ID = 393216;
        internal const string SAVE_REGISTER_ID = "402027e5-4340-47d6-b11c-5f32b12ad433";

        public event Action<ExpeditionController>  OnStarted;
        public event Action<ExpeditionController> OnStopped;
        public event Action<ExpeditionController> OnResetted;
        public event Action<ExpeditionController> OnDone;
        public event Action<ExpeditionController> OnRaided;
        public event Action<ExpeditionController> OnUnlocked;

        public event FloatDelegate OnGetExperienceMultiplier;
        public event FloatDelegate OnGetSilverRewardMultiplier;
        public event FloatDelegate OnGetTimerSpeedModifier;

        private readonly RaidsSceneConfigSO _config;

        public readonly ExpeditionDefintionSO Definition;
        public readonly ExpeditionDifficulty Difficulty;

        private ExpeditionState _state;
        private List<(ItemSchemeSO, int)> _reward;
        private WarriorController[] _warriorsControllers;
        private float _powerPoints;
        private float _defencePoints;
        private float _winningChance;
        private bool _isRaided;
        /// <summary>
        /// The expedition starts locked until Unlock is called. _isLose starts true and Start sets
        /// it true again, so a run counts as lost unless the raid roll wins.
        /// </summary>
        private bool _isLocked = true;
        private bool _isLose = true;
        private bool _isCancelled = false;
        private float _timer;
        private float _time;

        public ExpeditionState State => _state;

        public bool IsWaiting => _state == ExpeditionState.Waiting;
        public bool IsRunning => _state == ExpeditionState.Running;
        public bool IsResetting => _state == ExpeditionState.Resetting;
        public bool IsDone => _state == ExpeditionState.Done;

        public ulong Time => (ulong)Mathf.Round(_timer);
        /// <summary>
        /// Fraction elapsed. While resetting, the timer is measured against the regeneration
        /// minutes; otherwise it is measured against the run length. With a 60-minute run and 15
        /// minutes left, Progress is 1 - 15/60 = 0.75.
        /// </summary>
        public float Progress => 1f - 1f * _timer / (!IsResetting ? _time : Definition.RegenerationTime.TotalMinutes);
        public bool IsRaided => _isRaided;
        public bool IsLose => _isLose;
        public bool IsLocked => _isLocked;

        public IReadOnlyList<(ItemSchemeSO, int)> Reward => _reward;
        public WarriorController[] Warriors => _warriorsControllers;
        public float PowerPoints => _powerPoints;
        public float DefencePoints => _defencePoints;
        public float WinningChance => _winningChance;
        public bool CanStart => IsWaiting;

        public ExpeditionController(ExpeditionDefintionSO p_definition, ExpeditionDifficulty p_difficulty, RaidsSceneConfigSO p_config)
        {
            Definition = p_definition;
            Difficulty = p_difficulty;
            _config = p_config;
        }

        /// <summary>
        /// Clears the Action events and releases any warriors still held; the float modifier events
        /// are not cleared here.
        /// </summary>
        internal void Dispose()
        {
            OnStarted = null;
            OnStopped = null;
            OnResetted = null;
            OnDone = null;
            OnRaided = null;
            OnUnlocked = null;

            FreeWarriors();
        }

        internal void Start(ExpeditionCreationParameters p_parameters)
        {
            _warriorsControllers = p_parameters.Warriors;

            UpdateStatisticsBeforeStart();

            // Modifiers scale the warriors' totals after summing, before the winning chance is
            // computed from the power.
            _powerPoints *= p_parameters.PowerPointsModifier;
            _defencePoints *= p_parameters.DefencePointsModifier;

            // Power as a percent of the definition's power, capped and floored: 150 against 200
            // gives 75, and a cap of 60 would give 60.
            _winningChance = Mathf.Floor(Mathf.Min(Definition.LimitWinningChance, _powerPoints / Definition.PowerPoints * 100f));

            // Drawn during Start, so the silver multiplier uses only the getters attached at this
            // point.
            DrawRewards();

            _state = ExpeditionState.Running;
            _time = Definition.Time.TotalMinutes * p_parameters.TimeModifier;
            _timer = _time;
            _isRaided = false;
            _isLose = true;
            _isCancelled = false;

            OnStarted?.Invoke(this);
        }

        internal bool Stop()
        {
            if(!IsRunning)
            {
                return false;
            }

            // A run whose raid has already happened can't be stopped, so its outcome stands.
            if(IsRaided)
            {
                return false;
            }

            _state = ExpeditionState.Waiting;

            OnStopped?.Invoke(this);
            FreeWarriors();

            return true;
        }

        internal bool Cancel()
        {
            if (_isCancelled)
            {
                return false;
            }

            _isCancelled = true;

            // Turns the remaining time into the elapsed time, so the way back takes as long as the
            // way out: 40 of 60 minutes left becomes 20. The state stays Running and the raid
            // check is skipped from now on. A run cancelled before its raid therefore keeps
            // _isLose true and ends as a loss.
            _timer = _time - _timer;

            return true;
        }

        internal void Unlock()
        {
            if (!_isLocked)
            {
                return;
            }

            _isLocked = false;

            OnUnlocked?.Invoke(this);
        }

        internal void Tick(ulong p_minutes = 1UL)
        {
            // Resetting and Running both count down; Waiting and Done ignore ticks.
            if (IsWaiting || IsDone)
            {
                return;
            }

            // The modifier is 1 plus the sum of all speed bonuses. A bonus of 0.5 makes each
            // minute count as 1.5, and the timer is clamped at zero.
            float modifier = 1;
            if (OnGetTimerSpeedModifier != null)
            {
                modifier += DelegateExtensions.InvokeAllMembers(OnGetTimerSpeedModifier, MathDelegateOperation.Add);
            }

            _timer = Mathf.Max(0f, _timer - p_minutes * modifier);

            if (IsRunning && !_isRaided && !_isCancelled)
            {
                // The raid fires on the first tick that reaches half the run length, for example
                // at 30 of 60 minutes left, and only once.
                float raidedTime = _time / 2f;

                if (_timer <= raidedTime)
                {
                    Raid();
                }
            }

            // A large tick can cross both thresholds at once; in that case the raid is rolled
            // before Done reads the result.
            if (_timer <= 0f)
            {
                if (IsRunning)
                {
                    Done();
                    return;
                }

                if (IsResetting)
                {
                    _state = ExpeditionState.Waiting;

                    OnResetted?.Invoke(this);
                }
            }
        }

        private void Raid()
        {
            _isRaided = true;

            // The integer Range excludes its upper bound, so the roll is 0 to 100 inclusive. With
            // a 75 chance, rolls of 76 to 100 lose, which is 25 of 101 values.
            int chance = UnityEngine.Random.Range(0, 101);

            _isLose = chance > _winningChance;

            OnRaided?.Invoke(this);
        }

        private void Done()
        {
            // Wear grows with total power: the base reduction times (power / 100) raised to the
            // configured factor, so 100 power gives exactly the base.
            float durabilityDelta = CalculateDurabilityReduction(_powerPoints);
            // The experience is split evenly across the warriors, and the loss flag is passed on
            // to each of them.
            float experience = CalculateExperience() / _warriorsControllers.Length;

            for (int i = 0; i < _warriorsControllers.Length; i++)
            {
                WarriorController warrior = _warriorsControllers[i];
                
                warrior.AddExperience(experience, _isLose);
                warrior.UseEquipment(durabilityDelta);
            }

            FreeWarriors();

            // A replayable win goes to Resetting and waits out the regeneration time before
            // returning to Waiting, while a loss can be played again at once. A non-replayable win
            // ends in Done, which Tick ignores from then on.
            if (Definition.IsRePlayablity)
            {
                _timer = Definition.RegenerationTime.TotalMinutes;
                _state = _isLose ? ExpeditionState.Waiting : ExpeditionState.Resetting;
            }
            else
            {
                _state = _isLose ? ExpeditionState.Waiting : ExpeditionState.Done;
            }

            OnDone?.Invoke(this);
        }

        private void DrawRewards()
        {
            ExpeditionRewardsItemListConfigSO itemsAssortment = Definition.RewardAssortment;

            _reward = itemsAssortment.DrawItems(new HashSet<ItemSchemeSO>(), new HashSet<ItemSchemeSO>());

            float rewardModifier = 1;
            if (OnGetSilverRewardMultiplier != null)
            {
                rewardModifier += DelegateExtensions.InvokeAllMembers(OnGetSilverRewardMultiplier, MathDelegateOperation.Add);
            }

            // Iterates over a copy so entries can be removed and re-added; scaled silver entries
            // move to the end of the list. 100 silver with bonuses of 0.2 and 0.3 becomes 150.
            foreach (var item in _reward.ToArray())
            {
                if (item.Item1.ElementID.Value == SILVER_ITEM_ID)
                {
                    _reward.Remove(item);
                    _reward.Add((item.Item1, Mathf.RoundToInt(item.Item2 * rewardModifier)));
                }
            }
        }

        private void UpdateStatisticsBeforeStart()
        {
            _powerPoints = 0;
            _defencePoints = 0;

            // Sums from zero, so points from a previous run don't carry over, and marks each
            // warrior as on expedition.
            foreach (var settler in _warriorsControllers)
            {
                _powerPoints += settler.PowerPoints;
                _defencePoints += settler.DefencePoints;

                settler.IsOnExpedition = true;
            }
        }

        private void FreeWarriors()
        {
            if (_warriorsControllers == null)
            {
                return;
            }

            // Both flags are cleared for each warrior, and the array is dropped, so a second call
            // does nothing.
            for (int i = 0; i < _warriorsControllers.Length; i++)
            {
                WarriorController warrior = _warriorsControllers[i];

                warrior.Drafted = false;
                warrior.IsOnExpedition = false;
            }

            _warriorsControllers = null;
        }

        private float CalculateExperience()
        {
            float experienceMultiplier = 1;
            if (OnGetExperienceMultiplier != null)
            {
                experienceMultiplier += DelegateExtensions.InvokeAllMembers(OnGetExperienceMultiplier, MathDelegateOperation.Add);
            }

            // Same additive rule as the other bonuses: with one getter returning 0.25, 100 base
            // experience becomes 125 before the split.
            return Definition.Experience * experienceMultiplier;
        }

        private float CalculateDurabilityReduction(float p_powerPoints)
        {
            return _config.BaseDurabilityReduction * Mathf.Pow(p_powerPoints / 100f, _config.DurabilityReductionFactor);
        }

        #region Save/Load

        internal void Save(ISaveRegisterController p_register)
        {
            Dictionary<UintID, int> rewardElementIDsDictionary = new Dictionary<UintID, int>();
            // A run that was never started has no reward list or warriors, and these are saved as
            // empty collections.
            if (_reward != null)
            {
                rewardElementIDsDictionary = _reward.ToDictionary(x => x.Item1.ElementID, x => x.Item2);
            }

            Guid[] warriorsGuidsArray = Array.Empty<Guid>();
            if (_warriorsControllers != null)
            {
                warriorsGuidsArray = _warriorsControllers.Select(x => x.Settler.Container.Guid).ToArray();
            }

            // These slot numbers form the save format, and Load reads the same numbers with the
            // same types.
            p_register.SetValue(0, (int)_state);
            p_register.SetValue(1, rewardElementIDsDictionary);
            p_register.SetValue(2, warriorsGuidsArray);
            p_register.SetValue(3, _powerPoints);
            p_register.SetValue(4, _defencePoints);
            p_register.SetValue(5, _winningChance);
            p_register.SetValue(6, _isLocked);
            p_register.SetValue(7, _isRaided);
            p_register.SetValue(8, _isLose);
            p_register.SetValue(9, _timer);
            p_register.SetValue(10, _time);
            p_register.SetValue(11, _isCancelled);
        }

        internal void Load(ILoadRegisterController p_register, ISceneContainer p_container, List<WarriorController> p_warriorsList)
        {
            _state = (ExpeditionState)p_register.GetValue<int>(0);
            var rewardElementIDsDictionary = p_register.GetValue<Dictionary<UintID, int>>(1);
            var warriorsGuidsArray = p_register.GetValue<Guid[]>(2);
            _powerPoints = p_register.GetValue<float>(3);
            _defencePoints = p_register.GetValue<float>(4);
            _winningChance = p_register.GetValue<float>(5);
            _isLocked = p_register.GetValue<bool>(6);
            _isRaided = p_register.GetValue<bool>(7);
            _isLose = p_register.GetValue<bool>(8);
            _timer = p_register.GetValue<float>(9);
            _time = p_register.GetValue<float>(10);
            _isCancelled = p_register.GetValue<bool>(11);

            // An existing list is emptied; otherwise a list is created only when the first scheme
            // resolves. Unresolved IDs are logged and skipped.
            _reward?.Clear();
            foreach (KeyValuePair<UintID, int> item in rewardElementIDsDictionary)
            {
                var itemElementID = item.Key;
                var amount = item.Value;
                var itemScheme = p_container.Project.Databases.GetDatabaseElement<ItemSchemeSO>(itemElementID);
                if (itemScheme == null)
                {
                    Debug.LogError($"Failed to get item scheme with id \"{itemElementID.ToHex()}\"!");
                    continue;
                }

                _reward ??= new List<(ItemSchemeSO, int)>();
                _reward.Add((itemScheme, amount));
            }

            List<WarriorController> warriors = new List<WarriorController>();
            // Warriors are matched by their settler container's Guid against the supplied list.
            // Unmatched IDs are logged and dropped, so the array can be shorter than the saved
            // one.
            foreach (var id in warriorsGuidsArray)
            {
                var warrior = p_warriorsList.FirstOrDefault(warrior => warrior.Settler.Container.Guid == id);
                if(warrior == null)
                {
                    Debug.LogError($"Failed to find warrior with id \"{id}\"!");
                    continue;
                }

                warriors.Add(warrior);
            }

            _warriorsControllers = warriors.ToArray();
        }

        #endregion
    }
}
