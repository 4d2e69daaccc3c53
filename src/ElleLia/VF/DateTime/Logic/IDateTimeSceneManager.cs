using System;

namespace ElleLia.VF.DateTime.Logic
{
    public interface IDateTimeSceneManager
    {
        /// <summary>
        /// Raised with the game minutes skipped at once (a time lapse), apart from the regular
        /// clock steps of Day.
        /// </summary>
        event Action<ulong> OnTimeLapse;

        IGameDay Day { get; }
    }
}
