// Stand-in for the Unity engine's UI LayoutRebuilder. It recomputes the sizes and positions of
// rendered UI; no UI is rendered or laid out here, so a rebuild has nothing to change.
namespace UnityEngine.UI
{
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform p_layoutRoot)
        {
        }

        public static void MarkLayoutForRebuild(RectTransform p_rect)
        {
        }
    }
}
