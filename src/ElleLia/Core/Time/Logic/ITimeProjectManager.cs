using System;

namespace ElleLia.Core.Time.Logic
{
    public interface ITimeProjectManager
    {
        /// <summary>
        /// Raised on every tick of the game's own clock.
        /// </summary>
        event Action OnCustomTick;
    }
}
