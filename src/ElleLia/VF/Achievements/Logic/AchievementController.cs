using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Achievements.Logic
{
    /// <summary>
    /// Watches the game for one achievement and unlocks it once its condition is met.
    /// </summary>
    public abstract class AchievementController
    {
        protected ISceneContainer Container { get; }

        public bool IsUnlocked { get; private set; }

        public event Action<AchievementController> OnUnlocked;

        protected AchievementController(AchievementControllerArgs p_args)
        {
            Container = p_args.Container;
        }

        public abstract void Initialize();
        public abstract void Dispose();
        public abstract void AttachEvents();
        public abstract void DetachEvents();

        /// <summary>
        /// Locks the achievement again and clears the progress kept by the subclass.
        /// </summary>
        public void Reset()
        {
            IsUnlocked = false;
            OnReset();
        }

        protected virtual void OnReset() { }

        /// <summary>
        /// Reported once: an achievement already unlocked stays unlocked and is not reported again.
        /// </summary>
        protected void Unlock()
        {
            if (IsUnlocked)
                return;

            IsUnlocked = true;
            OnUnlocked?.Invoke(this);
        }

        #region Save/Load
        /// <summary>
        /// Null for controllers that keep no progress, which are then neither saved nor loaded.
        /// </summary>
        public virtual string GetSaveRegisterID() { return null; }

        public virtual void Save(ISaveRegisterController p_register) { }

        public virtual void Load(ILoadRegisterController p_register) { }
        #endregion
    }
}
