using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Save.Logic
{
    /// <summary>
    /// Tells the game when saved gameplay data is being loaded; the scene's SaveSceneManager
    /// raises it around its Load.
    /// </summary>
    public class SaveProjectManager : LogicManager<IProjectContainer>, ISaveProjectManager
    {
        public event Action OnBeforeGameplayLoad;
        public event Action OnPostGameplayLoad;

        public bool IsLoadingGame { get; private set; }

        public SaveProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }

        internal void BeginGameplayLoad()
        {
            IsLoadingGame = true;
            OnBeforeGameplayLoad?.Invoke();
        }

        internal void EndGameplayLoad()
        {
            IsLoadingGame = false;
            OnPostGameplayLoad?.Invoke();
        }
    }
}
