using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Gods.Data;

namespace ElleLia.VF.Gods.Logic
{
    /// <summary>
    /// The favour points the settlement holds with each god; a god never given points has 0.
    /// </summary>
    public class GodsSceneManager : LogicManager<ISceneContainer>, IGodsSceneManager
    {
        private readonly Dictionary<GodDefinitionSO, int> _favorPoints = new Dictionary<GodDefinitionSO, int>();

        public GodsSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public int GetFavorPoints(GodDefinitionSO p_god)
        {
            return _favorPoints.GetValueOrDefault(p_god);
        }

        /// <summary>
        /// Host entry point: adds the amount (negative to take points) to the god's favour.
        /// </summary>
        public void AddFavorPoints(GodDefinitionSO p_god, int p_amount)
        {
            _favorPoints[p_god] = GetFavorPoints(p_god) + p_amount;
        }
    }
}
