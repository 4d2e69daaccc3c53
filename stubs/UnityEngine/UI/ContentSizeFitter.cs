// Stand-in for the Unity engine's UI ContentSizeFitter. It sizes a rendered UI object to its
// content; no UI is rendered or laid out here, so setting the layout has nothing to change.
namespace UnityEngine.UI
{
    public class ContentSizeFitter : MonoBehaviour
    {
        public void SetLayoutVertical()
        {
        }
    }
}
