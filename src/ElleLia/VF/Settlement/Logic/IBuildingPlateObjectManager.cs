using System;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The interaction plate of a building.
    /// </summary>
    public interface IBuildingPlateObjectManager
    {
        /// <summary>
        /// Each handler may forbid interacting with the plate by returning false.
        /// </summary>
        event Func<bool> OnCanInteract;

        /// <summary>
        /// Answered by the building the plate belongs to.
        /// </summary>
        event Func<IBuildingChestable> OnGetBuilding;
    }
}
