using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ElleLia.Core.Save.Data
{
    /// <summary>
    /// One register of the save file: values by slot, kept as JSON so they are read back as
    /// whatever type the reader asks for, and the runtime registers created under it, by their id.
    /// </summary>
    public class SaveRegister
    {
        /// <summary>
        /// The kind of a runtime register (the GUID string given to CreateRuntimeRegister); null
        /// for the scene's registers.
        /// </summary>
        public string TypeId { get; set; }

        public Dictionary<uint, JToken> Values { get; } = new Dictionary<uint, JToken>();

        public Dictionary<Guid, SaveRegister> RuntimeRegisters { get; } = new Dictionary<Guid, SaveRegister>();
    }
}
