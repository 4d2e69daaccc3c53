using System;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveProjectManager
    {
        /// <summary>
        /// Raised before saved gameplay data starts loading.
        /// </summary>
        event Action OnBeforeGameplayLoad;

        /// <summary>
        /// Raised once saved gameplay data has been loaded.
        /// </summary>
        event Action OnPostGameplayLoad;

        /// <summary>
        /// True between OnBeforeGameplayLoad and OnPostGameplayLoad.
        /// </summary>
        bool IsLoadingGame { get; }
    }
}
