/*
 * Exposes the scene's combat config through ICombatSceneManager; the manager keeps no other state,
 * and its initialize and dispose steps do nothing.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Combat.Data;

namespace ElleLia.VF.Combat.Logic
{
    /// <summary>
    /// Combat of the scene; here only its config.
    /// </summary>
    public class CombatSceneManager : LogicManager<ISceneContainer>, ICombatSceneManager
    {
        public CombatSceneConfigSO Config { get; }

        public CombatSceneManager(ISceneContainer p_container, CombatSceneConfigSO p_config) : base(p_container)
        {
            Config = p_config;
        }

        public void InitializeElement()
        {
        }

        public void DisposeElement()
        {
        }
    }
}
