// Stand-in for the Unity engine's Cursor: whether the mouse cursor is shown and how it is locked.
// Nothing is shown here; the values are kept for whoever reads them.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; } = CursorLockMode.None;
    }
}
