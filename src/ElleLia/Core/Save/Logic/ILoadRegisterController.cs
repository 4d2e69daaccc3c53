using System;

namespace ElleLia.Core.Save.Logic
{
    /// <summary>
    /// Reads one register of a loaded save.
    /// </summary>
    public interface ILoadRegisterController
    {
        /// <summary>
        /// The slot's value, or default when the slot is empty; when required an empty slot is
        /// logged as an error.
        /// </summary>
        T GetValue<T>(uint p_slot, bool p_required = false);

        /// <summary>
        /// The callback reads the runtime register with that id when the load reaches it.
        /// </summary>
        void SubscribeRuntimeRegisterLoadCallback(Guid p_registerGuid, Action<ILoadRegisterController> p_callback);
    }
}
