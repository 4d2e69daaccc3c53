using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Presentation;

namespace ElleLia.VF.UI.Presentation
{
    /// <summary>
    /// The gameplay HUD panel; other panels hide it while they are open and show it again after.
    /// Its elements are the interaction prompts, one for each prompt panel index.
    /// </summary>
    public class HUDPanelController : PanelController
    {
        private InteractionPromptController _promptController;

        public HUDPanelController(ref PanelControllerBaseData p_baseData) : base(ref p_baseData)
        {
        }

        public override void OnStart()
        {
            _promptController = new InteractionPromptController(PanelReferences.PanelElements, SceneContainer);
        }

        public override void OnDispose()
        {
            _promptController.Dispose();
        }
    }
}
