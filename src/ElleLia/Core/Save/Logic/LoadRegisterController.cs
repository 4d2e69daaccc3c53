using System;
using System.Collections.Generic;
using ElleLia.Core.Save.Data;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ElleLia.Core.Save.Logic
{
    /// <summary>
    /// Reads one register of a loaded save, converting the stored JSON to the type asked for.
    /// </summary>
    public class LoadRegisterController : ILoadRegisterController
    {
        private readonly SaveRegister _register;
        private readonly List<(Guid RegisterGuid, Action<ILoadRegisterController> Callback)> _runtimeCallbacks = new List<(Guid, Action<ILoadRegisterController>)>();

        public LoadRegisterController(SaveRegister p_register)
        {
            _register = p_register;
        }

        /// <summary>
        /// Runs the callback on this register; once it returns, the runtime registers' callbacks
        /// run in the order they were subscribed, each reading its own register the same way.
        /// </summary>
        public void Read(Action<ILoadRegisterController> p_callback)
        {
            p_callback(this);

            // Indexed so a callback subscribed while the list runs is run too.
            for (int i = 0; i < _runtimeCallbacks.Count; i++)
            {
                (Guid registerGuid, Action<ILoadRegisterController> callback) = _runtimeCallbacks[i];
                if (!_register.RuntimeRegisters.TryGetValue(registerGuid, out SaveRegister runtimeRegister))
                {
                    Debug.LogError($"Runtime register \"{registerGuid}\" not found in the save!");
                    continue;
                }

                new LoadRegisterController(runtimeRegister).Read(callback);
            }
        }

        public T GetValue<T>(uint p_slot, bool p_required = false)
        {
            if (_register.Values.TryGetValue(p_slot, out JToken value))
                return value.ToObject<T>();

            if (p_required)
                Debug.LogError($"No value in slot {p_slot} of the register!");
            return default;
        }

        public void SubscribeRuntimeRegisterLoadCallback(Guid p_registerGuid, Action<ILoadRegisterController> p_callback)
        {
            _runtimeCallbacks.Add((p_registerGuid, p_callback));
        }
    }
}
