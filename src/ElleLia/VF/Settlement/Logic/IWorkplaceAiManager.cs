using System;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// A settler's side of work: the workplace it is hired at.
    /// </summary>
    public interface IWorkplaceAiManager
    {
        /// <summary>
        /// Raised when the settler is hired at a workplace or leaves one.
        /// </summary>
        event Action<WorkplaceAiManager> OnWorkplaceChanged;
    }
}
