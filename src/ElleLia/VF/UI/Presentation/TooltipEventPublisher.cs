using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ElleLia.VF.UI.Presentation
{
    /// <summary>
    /// Reports the pointer entering (true) and leaving (false) its object, so one handler can show
    /// and hide a tooltip.
    /// </summary>
    public class TooltipEventPublisher : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public event Action<bool> OnMouseOver;
        public event Action<bool> OnMouseExit;

        public void OnPointerEnter(PointerEventData p_eventData)
        {
            OnMouseOver?.Invoke(true);
        }

        public void OnPointerExit(PointerEventData p_eventData)
        {
            OnMouseExit?.Invoke(false);
        }
    }
}
