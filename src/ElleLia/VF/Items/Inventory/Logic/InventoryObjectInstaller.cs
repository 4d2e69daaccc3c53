using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Items.Inventory.Logic
{
    /// <summary>
    /// Gives a scene object (a chest) its inventory.
    /// </summary>
    public class InventoryObjectInstaller : ObjectContainerInstaller
    {
        public override void Install()
        {
            new InventoryObjectManager(Container);
        }
    }
}
