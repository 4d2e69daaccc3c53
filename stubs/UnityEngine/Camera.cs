// Stand-in for the Unity engine's Camera. Nothing is rendered; Camera.main is the first camera
// attached to a GameObject that is still alive, active and enabled (no tags here).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private static readonly List<Camera> s_cameras = new List<Camera>();

        public static Camera main => s_cameras.Find(camera => camera.isActiveAndEnabled);

        internal override void Attach(GameObject p_gameObject)
        {
            base.Attach(p_gameObject);
            s_cameras.Add(this);
        }

        internal override void Detach() => s_cameras.Remove(this);
    }
}
