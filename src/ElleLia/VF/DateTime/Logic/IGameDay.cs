using System;

namespace ElleLia.VF.DateTime.Logic
{
    /// <summary>
    /// The running game clock of the date and time manager.
    /// </summary>
    public interface IGameDay
    {
        /// <summary>
        /// Raised with the minutes added at each regular clock step.
        /// </summary>
        event Action<byte> OnMinutesAdded;

        /// <summary>
        /// Game minutes elapsed since the game started.
        /// </summary>
        ulong TotalGameMinutes { get; }
    }
}
