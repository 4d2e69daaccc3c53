// Stand-in for the Unity engine's MonoBehaviour: a script component that receives the engine's
// messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) when its class defines them.
// PlayerLoop.Frame runs Start and Update over every MonoBehaviour attached to a GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly List<MonoBehaviour> s_attached = new List<MonoBehaviour>();

        private bool _awoken;

        internal bool Started { get; set; }

        internal static MonoBehaviour[] Attached => s_attached.ToArray();

        internal override void Attach(GameObject p_gameObject)
        {
            base.Attach(p_gameObject);
            s_attached.Add(this);
        }

        internal override void Detach() => s_attached.Remove(this);

        internal void HierarchyActiveChanged(bool p_active)
        {
            if (p_active)
            {
                if (!_awoken)
                {
                    _awoken = true;
                    Messages.Send(this, "Awake");
                }
                if (enabled)
                    Messages.Send(this, "OnEnable");
            }
            else if (_awoken && enabled)
            {
                Messages.Send(this, "OnDisable");
            }
        }

        internal void EnabledChanged()
        {
            if (_awoken && gameObject.activeInHierarchy)
                Messages.Send(this, enabled ? "OnEnable" : "OnDisable");
        }

        /// <summary>
        /// OnDisable if it is still active, then OnDestroy, which only objects that were awoken get.
        /// </summary>
        internal void BeforeDestroy(bool p_active)
        {
            if (p_active && _awoken && enabled)
                Messages.Send(this, "OnDisable");
            if (_awoken)
                Messages.Send(this, "OnDestroy");
        }
    }
}
