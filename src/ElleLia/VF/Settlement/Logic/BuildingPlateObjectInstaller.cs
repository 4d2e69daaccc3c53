using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// Gives a building's plate its manager.
    /// </summary>
    public class BuildingPlateObjectInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new BuildingPlateObjectManager(Container);
        }
    }
}
