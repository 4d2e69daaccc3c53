// Stand-in for the Unity engine's ScriptableObject: a data asset. CreateInstance makes one in code;
// the AssetLoader makes them from assets/*.json. Awake and OnEnable run once it is filled.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type p_type)
        {
            var instance = (ScriptableObject)Activator.CreateInstance(p_type, true);
            instance.SendLoaded();
            return instance;
        }

        internal void SendLoaded()
        {
            Messages.Send(this, "Awake");
            Messages.Send(this, "OnEnable");
        }
    }
}
