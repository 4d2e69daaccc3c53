using System;
using System.Collections.Generic;
using System.IO;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using Newtonsoft.Json;

namespace ElleLia.VF.Save.Logic
{
    /// <summary>
    /// Holds the save state of the scene: one register per SaveContainerElementRefSO, by its
    /// RegisterGuid. Save runs the subscribers' save callbacks and writes every register to a JSON
    /// file; Load reads a file back and runs the load callbacks. The registers stay in memory
    /// between the two, so a register nobody subscribed to this session is kept as it was loaded.
    /// </summary>
    public class SaveSceneManager : LogicManager<ISceneContainer>, ISaveSceneManager
    {
        private static readonly JsonSerializerSettings _readSettings = new JsonSerializerSettings
        {
            // Saved texts stay texts; GetValue converts them to the type asked for.
            DateParseHandling = DateParseHandling.None
        };

        private readonly List<(Guid RegisterGuid, Action<ISaveRegisterController> Save, Action<ILoadRegisterController> Load)> _subscriptions = new List<(Guid, Action<ISaveRegisterController>, Action<ILoadRegisterController>)>();

        private Dictionary<Guid, SaveRegister> _registers = new Dictionary<Guid, SaveRegister>();

        public SaveSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void SubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            _subscriptions.Add((p_reference.RegisterGuid, p_save, p_load));
        }

        public void UnsubscribeRegister(SaveContainerElementRefSO p_reference, Action<ISaveRegisterController> p_save, Action<ILoadRegisterController> p_load)
        {
            _subscriptions.Remove((p_reference.RegisterGuid, p_save, p_load));
        }

        /// <summary>
        /// Host entry point: runs every save callback, in subscription order, into its register
        /// and writes all registers to the file as indented JSON.
        /// </summary>
        public void Save(string p_path)
        {
            foreach ((Guid registerGuid, Action<ISaveRegisterController> save, _) in _subscriptions.ToArray())
            {
                if (!_registers.TryGetValue(registerGuid, out SaveRegister register))
                {
                    register = new SaveRegister();
                    _registers[registerGuid] = register;
                }

                new SaveRegisterController(register).Fill(save);
            }

            File.WriteAllText(p_path, JsonConvert.SerializeObject(_registers, Formatting.Indented));
        }

        /// <summary>
        /// Host entry point: reads the file written by Save and runs every load callback, in
        /// subscription order, between the project save manager's OnBeforeGameplayLoad and
        /// OnPostGameplayLoad. A subscriber whose register is not in the file is not called and
        /// keeps its state. Meant for a freshly built scene, as loading a game builds one.
        /// </summary>
        public void Load(string p_path)
        {
            _registers = JsonConvert.DeserializeObject<Dictionary<Guid, SaveRegister>>(File.ReadAllText(p_path), _readSettings);

            SaveProjectManager projectManager = Container.Project.GetElement<SaveProjectManager>(true);
            projectManager.BeginGameplayLoad();

            foreach ((Guid registerGuid, _, Action<ILoadRegisterController> load) in _subscriptions.ToArray())
            {
                if (_registers.TryGetValue(registerGuid, out SaveRegister register))
                    new LoadRegisterController(register).Read(load);
            }

            projectManager.EndGameplayLoad();
        }
    }
}
