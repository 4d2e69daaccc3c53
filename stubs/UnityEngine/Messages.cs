// Stand-in for the Unity engine's message calls: Awake, OnEnable, Start, Update ... are private
// methods without parameters that the engine finds by name; here they are called by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Calls p_method on p_target if its class (or a base) defines it; exceptions propagate.
        /// </summary>
        internal static void Send(object p_target, string p_method)
        {
            Find(p_target.GetType(), p_method)?.Invoke(p_target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static MethodInfo Find(Type p_type, string p_name)
        {
            if (s_methods.TryGetValue((p_type, p_name), out MethodInfo method))
                return method;
            for (Type type = p_type; type != null && method == null; type = type.BaseType)
            {
                method = type.GetMethod(p_name, FLAGS, null, Type.EmptyTypes, null);
            }
            s_methods[(p_type, p_name)] = method;
            return method;
        }
    }
}
