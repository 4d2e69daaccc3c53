using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.DateTime.Logic
{
    /// <summary>
    /// The scene's game clock. The host advances it: AddMinutes for the clock's regular steps,
    /// TimeLapse for a skip. Given a save reference, the clock is saved in that register (slot 0:
    /// total game minutes), since it counts from the start of the game and not of the session;
    /// without one it restarts at 0 in every session.
    /// </summary>
    public class DateTimeSceneManager : LogicManager<ISceneContainer>, IDateTimeSceneManager, IInitializeElement, IDisposeElement
    {
        private readonly GameDay _day = new GameDay();
        private readonly SaveContainerElementRefSO _saveReference;

        private ISaveSceneManager _saveManager;

        public event Action<ulong> OnTimeLapse;

        public IGameDay Day => _day;

        public DateTimeSceneManager(ISceneContainer p_container, SaveContainerElementRefSO p_saveReference = null) : base(p_container)
        {
            _saveReference = p_saveReference;
        }

        public void InitializeElement()
        {
            if (_saveReference == null)
                return;

            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(_saveReference, Save, Load);
        }

        public void DisposeElement()
        {
            _saveManager?.UnsubscribeRegister(_saveReference, Save, Load);
        }

        /// <summary>
        /// Host entry point: a regular step of the clock, raising Day.OnMinutesAdded.
        /// </summary>
        public void AddMinutes(byte p_minutes)
        {
            _day.AddMinutes(p_minutes);
        }

        /// <summary>
        /// Host entry point: skips the minutes at once, raising OnTimeLapse after the clock moved.
        /// </summary>
        public void TimeLapse(ulong p_minutes)
        {
            _day.Advance(p_minutes);
            OnTimeLapse?.Invoke(p_minutes);
        }

        private void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0u, _day.TotalGameMinutes, true);
        }

        private void Load(ILoadRegisterController p_register)
        {
            _day.Set(p_register.GetValue<ulong>(0u, true));
        }
    }
}
