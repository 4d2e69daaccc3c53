using System;
using System.Collections.Generic;
using ElleLia.Core.Save.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ElleLia.Core.Save.Logic
{
    /// <summary>
    /// Writes one register while the game is saved. Values are stored as JSON tokens (UintID and
    /// UlongID through their type converters, also as dictionary keys).
    /// </summary>
    public class SaveRegisterController : ISaveRegisterController
    {
        private readonly SaveRegister _register;
        private readonly List<(Guid RegisterGuid, Action<ISaveRegisterController> Callback)> _runtimeCallbacks = new List<(Guid, Action<ISaveRegisterController>)>();

        public SaveRegisterController(SaveRegister p_register)
        {
            _register = p_register;
        }

        /// <summary>
        /// Runs the callback on this register, then the runtime registers' callbacks in the order
        /// they were subscribed, each filling its own register the same way (so runtime registers
        /// can hold runtime registers of their own).
        /// </summary>
        public void Fill(Action<ISaveRegisterController> p_callback)
        {
            p_callback(this);

            // Indexed so a callback subscribed while the list runs is run too.
            for (int i = 0; i < _runtimeCallbacks.Count; i++)
            {
                (Guid registerGuid, Action<ISaveRegisterController> callback) = _runtimeCallbacks[i];
                if (!_register.RuntimeRegisters.TryGetValue(registerGuid, out SaveRegister runtimeRegister))
                {
                    Debug.LogError($"Runtime register \"{registerGuid}\" was not created in this register!");
                    continue;
                }

                new SaveRegisterController(runtimeRegister).Fill(callback);
            }
        }

        public void SetValue<T>(uint p_slot, T p_value, bool p_required = false)
        {
            try
            {
                _register.Values[p_slot] = p_value == null ? JValue.CreateNull() : JToken.FromObject(p_value);
            }
            catch (JsonException exception)
            {
                // The slot keeps what it held.
                if (p_required)
                    Debug.LogError($"Failed to store a value of type \"{typeof(T).Name}\" in slot {p_slot}: {exception.Message}");
            }
        }

        public Guid CreateRuntimeRegister(string p_schemeGuid)
        {
            Guid registerGuid = Guid.NewGuid();
            _register.RuntimeRegisters[registerGuid] = new SaveRegister { TypeId = p_schemeGuid };
            return registerGuid;
        }

        public void SubscribeRuntimeRegisterSaveCallback(Guid p_registerGuid, Action<ISaveRegisterController> p_callback)
        {
            _runtimeCallbacks.Add((p_registerGuid, p_callback));
        }

        public void RemoveAllRuntimeElements()
        {
            _register.RuntimeRegisters.Clear();
        }
    }
}
