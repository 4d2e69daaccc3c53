using System;

namespace ElleLia.Core.Save.Logic
{
    /// <summary>
    /// Writes one register of the save: values in numbered slots, plus runtime registers created
    /// while saving (one per saved runtime object), each filled by its own save callback.
    /// </summary>
    public interface ISaveRegisterController
    {
        /// <summary>
        /// Stores the value in the slot, replacing what the slot held. The flag mirrors
        /// GetValue's: the callers show no rule for it; when set, a value the register cannot
        /// store is logged as an error.
        /// </summary>
        void SetValue<T>(uint p_slot, T p_value, bool p_required = false);

        /// <summary>
        /// Creates a child register of the given kind (a GUID string naming the kind) and returns
        /// the new register's own id.
        /// </summary>
        Guid CreateRuntimeRegister(string p_schemeGuid);

        /// <summary>
        /// The callback fills the runtime register when the save is written.
        /// </summary>
        void SubscribeRuntimeRegisterSaveCallback(Guid p_registerGuid, Action<ISaveRegisterController> p_callback);

        /// <summary>
        /// Removes every runtime register created earlier under this register.
        /// </summary>
        void RemoveAllRuntimeElements();
    }
}
