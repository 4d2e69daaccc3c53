using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// An asset that creates a panel's controller.
    /// </summary>
    public abstract class PanelControllerSchemeSO : ScriptableObject
    {
        public abstract PanelController CreatePanelController(ref PanelControllerBaseData p_baseData);
    }
}
