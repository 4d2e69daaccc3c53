// Stand-in for the Unity engine's EventSystems pointer handlers: UI components implement them and
// the event system (here the host or a test) calls them when the pointer enters or leaves.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData p_eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData p_eventData);
    }

    /// <summary>
    /// The pointer event passed to the handlers; the callers read nothing from it.
    /// </summary>
    public class PointerEventData
    {
    }
}
