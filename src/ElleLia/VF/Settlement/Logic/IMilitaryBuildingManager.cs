namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The manager of the military building, found by this type in the building's container.
    /// </summary>
    public interface IMilitaryBuildingManager
    {
    }
}
