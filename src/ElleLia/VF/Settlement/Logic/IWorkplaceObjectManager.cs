namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// A building where settlers work.
    /// </summary>
    public interface IWorkplaceObjectManager
    {
        WorkplaceSettlersController SettlersController { get; }
    }
}
