// Stand-in for the Unity engine's RaycastHit: what a physics ray hit. No physics runs here and the
// callers only pass it along, so it carries nothing.
namespace UnityEngine
{
    public struct RaycastHit
    {
    }
}
