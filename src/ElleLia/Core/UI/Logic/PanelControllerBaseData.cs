using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// What the UI manager hands every panel controller it creates.
    /// </summary>
    public struct PanelControllerBaseData
    {
        public ISceneContainer SceneContainer { get; }
        public PanelReferences PanelReferences { get; }
        /// <summary>
        /// The panel's tooltips by the name of their object.
        /// </summary>
        public IReadOnlyDictionary<string, TooltipController> Tooltips { get; }

        public PanelControllerBaseData(ISceneContainer p_sceneContainer, PanelReferences p_panelReferences, IReadOnlyDictionary<string, TooltipController> p_tooltips)
        {
            SceneContainer = p_sceneContainer;
            PanelReferences = p_panelReferences;
            Tooltips = p_tooltips;
        }
    }
}
