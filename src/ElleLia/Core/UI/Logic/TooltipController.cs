using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// Shows and hides one tooltip object.
    /// </summary>
    public class TooltipController
    {
        public TooltipReferences TooltipReferences { get; }

        public TooltipController(TooltipReferences p_references)
        {
            TooltipReferences = p_references;
        }

        /// <summary>
        /// Moves the tooltip to the mouse position and shows it.
        /// </summary>
        public void ShowTooltipAndSnapToMouse()
        {
            TooltipReferences.Transform.position = UnityEngine.Input.mousePosition;
            TooltipReferences.Transform.gameObject.SetActive(true);
        }

        public void HideTooltip()
        {
            TooltipReferences.Transform.gameObject.SetActive(false);
        }
    }
}
