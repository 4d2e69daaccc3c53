using System;

namespace ElleLia.VF.DateTime.Logic
{
    /// <summary>
    /// The game clock: the game minutes elapsed since the game started. Its date and time
    /// manager advances it.
    /// </summary>
    public class GameDay : IGameDay
    {
        public event Action<byte> OnMinutesAdded;

        public ulong TotalGameMinutes { get; private set; }

        /// <summary>
        /// A regular clock step: advances the clock, then raises OnMinutesAdded.
        /// </summary>
        internal void AddMinutes(byte p_minutes)
        {
            TotalGameMinutes += p_minutes;
            OnMinutesAdded?.Invoke(p_minutes);
        }

        /// <summary>
        /// Advances the clock without raising OnMinutesAdded (a time lapse).
        /// </summary>
        internal void Advance(ulong p_minutes)
        {
            TotalGameMinutes += p_minutes;
        }

        /// <summary>
        /// Puts the clock at a loaded value.
        /// </summary>
        internal void Set(ulong p_totalGameMinutes)
        {
            TotalGameMinutes = p_totalGameMinutes;
        }
    }
}
