// Stand-in for the Unity engine's UI Button: its onClick listeners run when it is clicked; the
// host or a test clicks it with onClick.Invoke(). A clone gets its own, empty onClick.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        private readonly ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => _onClick;

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
