// Stand-in for the Unity engine's UnityEvent and UnityAction: a list of listeners called in order
// by Invoke (the host or a test invokes a button's onClick to click it).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction p_call) => _listeners.Add(p_call);

        public void RemoveListener(UnityAction p_call) => _listeners.Remove(p_call);

        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction listener in _listeners.ToArray()) listener();
        }
    }
}
