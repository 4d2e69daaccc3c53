using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settlement of the scene: its name and its settlers.
    /// </summary>
    public class SettlementSceneManager : LogicManager<ISceneContainer>, ISettlementSceneManager
    {
        public string SettlementName { get; }

        /// <summary>
        /// The scene's settlers manager.
        /// </summary>
        public ISettlersSceneManager Settlers => Container.GetElement<ISettlersSceneManager>(true);

        public SettlementSceneManager(ISceneContainer p_container, string p_settlementName) : base(p_container)
        {
            SettlementName = p_settlementName;
        }
    }
}
