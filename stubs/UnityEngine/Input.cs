// Stand-in for the Unity engine's Input: there is no mouse here, so the host sets mousePosition
// (screen pixels) when it wants to play one.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }
}
