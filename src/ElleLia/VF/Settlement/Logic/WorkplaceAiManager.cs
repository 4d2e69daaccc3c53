using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    public class WorkplaceAiManager : LogicManager<IObjectContainer>, IWorkplaceAiManager
    {
        private IWorkplaceObjectManager _workplace;

        /// <summary>
        /// Null while the settler has no work.
        /// </summary>
        public IWorkplaceObjectManager Workplace => _workplace;

        /// <summary>
        /// The settler of the same object container.
        /// </summary>
        public ISettlerAiManager Settler => Container.GetElement<ISettlerAiManager>(true);

        public event Action<WorkplaceAiManager> OnWorkplaceChanged;

        public WorkplaceAiManager(IObjectContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// Set by the workplace's settlers controller when it hires or removes the settler.
        /// </summary>
        internal void SetWorkplace(IWorkplaceObjectManager p_workplace)
        {
            _workplace = p_workplace;

            OnWorkplaceChanged?.Invoke(this);
        }
    }
}
