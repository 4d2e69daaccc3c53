using UnityEngine;

namespace ElleLia.Core.UI.Data
{
    /// <summary>
    /// Sits on a panel's root object and lists the panel's UI elements.
    /// </summary>
    public class PanelReferences : MonoBehaviour
    {
        [SerializeField] private UiElement[] _panelElements;

        public UiElement[] PanelElements => _panelElements;
    }
}
