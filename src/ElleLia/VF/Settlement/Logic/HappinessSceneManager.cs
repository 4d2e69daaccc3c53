using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settlement's happiness. A calculation sums the global modifiers into the settlement's
    /// happiness; each alive settler's happiness is that sum plus the settler's own modifiers.
    /// The results are kept until the next calculation. The regular calculation runs each time a
    /// new game hour begins on the date and time manager's clock (the plainest schedule its
    /// callers imply); ForceHappinessCalculation runs one at once.
    /// </summary>
    public class HappinessSceneManager : LogicManager<ISceneContainer>, IHappinessSceneManager, IInitializeElement, IDisposeElement
    {
        private readonly HappinessSceneConfigSO _config;
        private readonly List<IGlobalHappinessModifier> _modifiers = new List<IGlobalHappinessModifier>();
        private readonly Dictionary<ISettlerAiManager, int> _settlersHappiness = new Dictionary<ISettlerAiManager, int>();

        private IDateTimeSceneManager _dateTimeManager;
        private ulong _hour;

        /// <summary>
        /// The settlement's happiness from the last calculation.
        /// </summary>
        public int Happiness { get; private set; }

        public event Func<ISettlerAiManager, int> OnGetSettlerHappinessModifiers;

        public HappinessSceneManager(ISceneContainer p_container, HappinessSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
            _dateTimeManager = Container.GetElement<IDateTimeSceneManager>(true);
            _dateTimeManager.Day.OnMinutesAdded += TimeMinutesAddedHandler;
            _dateTimeManager.OnTimeLapse += TimePassedHandler;
        }

        public void DisposeElement()
        {
            _dateTimeManager.Day.OnMinutesAdded -= TimeMinutesAddedHandler;
            _dateTimeManager.OnTimeLapse -= TimePassedHandler;
        }

        public void AddHappinessModifier(IGlobalHappinessModifier p_modifier)
        {
            _modifiers.Add(p_modifier);
        }

        public void RemoveHappinessModifier(IGlobalHappinessModifier p_modifier)
        {
            _modifiers.Remove(p_modifier);
        }

        /// <summary>
        /// Nothing in the scene listens for a calculation, so there is no one to notify.
        /// </summary>
        public void ForceHappinessCalculation(bool p_notify)
        {
            int happiness = 0;
            foreach (IGlobalHappinessModifier modifier in _modifiers)
            {
                happiness += modifier.GetHappinessModifier(_config);
            }

            Happiness = happiness;

            _settlersHappiness.Clear();
            foreach (ISettlerAiManager settler in Container.GetElement<ISettlersSceneManager>(true).AliveSettlers)
            {
                _settlersHappiness[settler] = happiness + GetSettlerModifiers(settler);
            }
        }

        /// <summary>
        /// The settler's happiness from the last calculation; 0 for a settler it did not include.
        /// </summary>
        public int GetSettlerHappiness(ISettlerAiManager p_settler)
        {
            _settlersHappiness.TryGetValue(p_settler, out int happiness);

            return happiness;
        }

        private void TimeMinutesAddedHandler(byte p_minutes)
        {
            TimePassedHandler(p_minutes);
        }

        /// <summary>
        /// Runs the regular calculation when the clock has moved into another game hour.
        /// </summary>
        private void TimePassedHandler(ulong p_minutes)
        {
            ulong hour = _dateTimeManager.Day.TotalGameMinutes / 60;
            if (hour == _hour)
            {
                return;
            }

            _hour = hour;
            ForceHappinessCalculation(false);
        }

        private int GetSettlerModifiers(ISettlerAiManager p_settler)
        {
            if (OnGetSettlerHappinessModifiers == null)
            {
                return 0;
            }

            int modifiers = 0;
            foreach (Func<ISettlerAiManager, int> handler in OnGetSettlerHappinessModifiers.GetInvocationList())
            {
                modifiers += handler(p_settler);
            }

            return modifiers;
        }
    }
}
