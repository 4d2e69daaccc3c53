namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// A building that has a chest; its plate hands it out through OnGetBuilding.
    /// </summary>
    public interface IBuildingChestable
    {
    }
}
