using ElleLia.Core.UI.Logic;

namespace ElleLia.VF.UI.Presentation
{
    /// <summary>
    /// The gameplay HUD panel; other panels hide it while they are open and show it again after.
    /// </summary>
    public class HUDPanelController : PanelController
    {
        public HUDPanelController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
        }
    }
}
