using System;
using ElleLia.Core.UI.Data;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// One panel of the scene's UI: the scheme that creates its controller, its root object's
    /// references, its tooltips, and whether it is shown or hidden once the panels have started.
    /// </summary>
    [Serializable]
    public class UiPanelData
    {
        [SerializeField] private PanelControllerSchemeSO _scheme;
        [SerializeField] private PanelReferences _panelReferences;
        [SerializeField] private TooltipReferences[] _tooltips;
        [SerializeField] private bool _showOnStart;

        public PanelControllerSchemeSO Scheme => _scheme;
        public PanelReferences PanelReferences => _panelReferences;
        public TooltipReferences[] Tooltips => _tooltips;
        public bool ShowOnStart => _showOnStart;
    }
}
