using System;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;

namespace ElleLia.VF.Save.Logic
{
    public interface ISaveSceneManager
    {
        /// <summary>
        /// Registers save and load callbacks for the register the reference names; the manager
        /// calls them when the game is saved or loaded.
        /// </summary>
        void SubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);

        void UnsubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load);
    }
}
