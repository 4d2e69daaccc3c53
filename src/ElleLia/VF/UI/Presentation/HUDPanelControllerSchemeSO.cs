/*
 * Asset that builds the HUD's panel controller from the panel base data it is given.
 */
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.UI.Presentation
{
    /// <summary>
    /// Asset that builds the HUD's panel controller.
    /// </summary>
    [CreateAssetMenu(menuName = "UI/Gameplay/HUD Controller Scheme", fileName = "HUD_Controller_Scheme")]
    public class HUDPanelControllerSchemeSO : PanelControllerSchemeSO
    {
        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            // The caller's base data variable is handed on by reference to the HUD controller's
            // constructor.
            return new HUDPanelController(ref p_baseData);
        }
    }
}
