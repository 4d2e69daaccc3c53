using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// A building where settlers work; settlers are hired and released through its settlers
    /// controller.
    /// </summary>
    public class WorkplaceObjectManager : LogicManager<IObjectContainer>, IWorkplaceObjectManager
    {
        public WorkplaceSettlersController SettlersController { get; }

        public WorkplaceObjectManager(IObjectContainer p_container) : base(p_container)
        {
            SettlersController = new WorkplaceSettlersController(this);
        }
    }
}
