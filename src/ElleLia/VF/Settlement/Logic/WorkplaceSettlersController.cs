using System.Collections.Generic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settlers hired at one workplace.
    /// </summary>
    public class WorkplaceSettlersController
    {
        private readonly IWorkplaceObjectManager _workplace;
        private readonly List<WorkplaceAiManager> _settlers = new List<WorkplaceAiManager>();

        public WorkplaceSettlersController(IWorkplaceObjectManager p_workplace)
        {
            _workplace = p_workplace;
        }

        /// <summary>
        /// Hires the settler here, taking it from its former workplace; refused when the settler
        /// cannot be hired.
        /// </summary>
        public bool AddSettler(WorkplaceAiManager p_settler)
        {
            if (!p_settler.Settler.CanBeHired())
            {
                return false;
            }

            p_settler.Workplace?.SettlersController.RemoveSettler(p_settler);

            _settlers.Add(p_settler);
            p_settler.SetWorkplace(_workplace);

            return true;
        }

        /// <summary>
        /// Releases the settler from this workplace, leaving it without work.
        /// </summary>
        public void RemoveSettler(WorkplaceAiManager p_settler)
        {
            if (!_settlers.Remove(p_settler))
            {
                return;
            }

            p_settler.SetWorkplace(null);
        }
    }
}
