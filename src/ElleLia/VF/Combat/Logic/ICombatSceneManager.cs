using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Combat.Data;

namespace ElleLia.VF.Combat.Logic
{
    /// <summary>
    /// Combat of the scene; here only its config.
    /// </summary>
    public interface ICombatSceneManager : ILogicManager<ISceneContainer>
    {
        CombatSceneConfigSO Config { get; }
    }
}
