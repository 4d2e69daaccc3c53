using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    /// <summary>
    /// Base of scene managers whose state is saved: from its initialization to its disposal the
    /// manager's Save and Load are subscribed to the register its reference names in the scene's
    /// save.
    /// </summary>
    public abstract class SavedSceneManager : LogicManager<ISceneContainer>, IInitializeElement, IDisposeElement
    {
        private readonly SaveContainerElementRefSO _saveReference;

        private ISaveSceneManager _saveManager;

        protected SavedSceneManager(ISceneContainer p_container, SaveContainerElementRefSO p_saveReference) : base(p_container)
        {
            _saveReference = p_saveReference;
        }

        public virtual void InitializeElement()
        {
            _saveManager = Container.GetElement<ISaveSceneManager>(true);
            _saveManager.SubscribeRegister(_saveReference, Save, Load);
        }

        public virtual void DisposeElement()
        {
            _saveManager.UnsubscribeRegister(_saveReference, Save, Load);
        }

        protected abstract void Save(ISaveRegisterController p_register);

        protected abstract void Load(ILoadRegisterController p_register);
    }
}
