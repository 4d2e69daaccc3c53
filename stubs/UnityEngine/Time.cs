// Stand-in for the Unity engine's Time: the length of the current frame and the time since the
// start, both set by PlayerLoop.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }
}
