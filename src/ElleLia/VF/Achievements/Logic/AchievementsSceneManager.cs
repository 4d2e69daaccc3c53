using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Achievements.Data;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.Achievements.Logic
{
    /// <summary>
    /// Runs the scene's achievements: creates a controller from each scheme, initializes and
    /// attaches it, and raises OnAchievementUnlocked for the achievements it unlocks (the host's
    /// platform records them). Saved in the register the reference names: slot 0 the runtime
    /// register of each controller that keeps progress (GetSaveRegisterID not null), by scheme
    /// name. Schemes are named by their asset name, the plainest stable key they have.
    /// </summary>
    public class AchievementsSceneManager : SavedSceneManager
    {
        private readonly AchievementSchemeSO[] _schemes;
        private readonly Dictionary<AchievementSchemeSO, AchievementController> _controllers = new Dictionary<AchievementSchemeSO, AchievementController>();

        public event Action<AchievementSchemeSO> OnAchievementUnlocked;

        public AchievementsSceneManager(ISceneContainer p_container, AchievementSchemeSO[] p_schemes, SaveContainerElementRefSO p_saveReference) : base(p_container, p_saveReference)
        {
            _schemes = p_schemes;
        }

        public override void InitializeElement()
        {
            foreach (AchievementSchemeSO scheme in _schemes)
            {
                AchievementController controller = scheme.CreateController(new AchievementControllerArgs(Container));
                controller.OnUnlocked += _ => OnAchievementUnlocked?.Invoke(scheme);
                controller.Initialize();
                controller.AttachEvents();
                _controllers.Add(scheme, controller);
            }

            base.InitializeElement();
        }

        public override void DisposeElement()
        {
            base.DisposeElement();

            foreach (AchievementController controller in _controllers.Values)
            {
                controller.DetachEvents();
                controller.Dispose();
            }

            _controllers.Clear();
        }

        protected override void Save(ISaveRegisterController p_register)
        {
            p_register.RemoveAllRuntimeElements();

            var controllerRegisters = new Dictionary<string, Guid>();
            foreach ((AchievementSchemeSO scheme, AchievementController controller) in _controllers)
            {
                string registerId = controller.GetSaveRegisterID();
                if (registerId == null)
                    continue;

                Guid register = p_register.CreateRuntimeRegister(registerId);
                p_register.SubscribeRuntimeRegisterSaveCallback(register, controller.Save);
                controllerRegisters.Add(scheme.name, register);
            }

            p_register.SetValue(0u, controllerRegisters);
        }

        protected override void Load(ILoadRegisterController p_register)
        {
            Dictionary<string, Guid> controllerRegisters = p_register.GetValue<Dictionary<string, Guid>>(0u, true);
            foreach ((AchievementSchemeSO scheme, AchievementController controller) in _controllers)
            {
                // A scheme added since the save has no register and starts without progress.
                if (controllerRegisters.TryGetValue(scheme.name, out Guid register))
                {
                    p_register.SubscribeRuntimeRegisterLoadCallback(register, controller.Load);
                }
            }
        }
    }
}
