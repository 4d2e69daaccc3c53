// Stand-in for the Unity engine's RectTransform: the Transform of a UI object. Nothing is laid out
// here, so it adds no members; create it with new GameObject(name, typeof(RectTransform)).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }
}
