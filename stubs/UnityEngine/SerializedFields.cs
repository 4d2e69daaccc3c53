// Stand-in for the Unity engine's serialization rules, shared by Instantiate (Cloner) and the
// AssetLoader: which fields the engine keeps (public or [SerializeField], not static, readonly or
// [NonSerialized], of a type it can serialize) and how it creates serialized objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// The serialized fields of p_type and its bases, most derived first, stopping at the
        /// engine's Component and Object (their fields are the engine's own bookkeeping).
        /// </summary>
        internal static IEnumerable<FieldInfo> Of(Type p_type)
        {
            for (Type type = p_type; type != null && type != typeof(Component) && type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(FLAGS))
                {
                    if (IsSerialized(field))
                        yield return field;
                }
            }
        }

        private static bool IsSerialized(FieldInfo p_field)
        {
            return !p_field.IsInitOnly && !p_field.IsDefined(typeof(NonSerializedAttribute), false)
                && (p_field.IsPublic || p_field.IsDefined(typeof(SerializeField), false))
                && IsSerializableType(p_field.FieldType);
        }

        internal static bool IsSerializableType(Type p_type)
        {
            if (p_type.IsPrimitive || p_type.IsEnum || p_type == typeof(string) || typeof(Object).IsAssignableFrom(p_type))
                return true;
            if (p_type.IsArray)
                return IsSerializableType(p_type.GetElementType());
            if (IsList(p_type))
                return IsSerializableType(p_type.GetGenericArguments()[0]);
            return p_type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(p_type) && p_type.Namespace?.StartsWith("System") != true;
        }

        internal static bool IsList(Type p_type) => p_type.IsGenericType && p_type.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// Creates an object to fill: through its parameterless constructor when it has one
        /// (field initializers run), otherwise uninitialized, as the engine does.
        /// </summary>
        internal static object New(Type p_type)
        {
            if (p_type.IsValueType || p_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
            {
                return Activator.CreateInstance(p_type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(p_type);
        }

        /// <summary>
        /// As the engine leaves no serialized field null after loading: a missing string becomes
        /// empty, an array or list empty, and a [Serializable] object a new one (asset references
        /// stay null). Nesting stops at the engine's depth limit of ten.
        /// </summary>
        internal static void FillDefaults(object p_target, int p_depth = 0)
        {
            if (p_depth > 10)
                return;
            foreach (FieldInfo field in Of(p_target.GetType()))
            {
                Type type = field.FieldType;
                object value = field.GetValue(p_target);
                if (value == null && !typeof(Object).IsAssignableFrom(type))
                {
                    if (type == typeof(string))
                        value = "";
                    else if (type.IsArray)
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    else if (!type.IsValueType)
                        value = New(type);
                    field.SetValue(p_target, value);
                }
                if (value != null && !type.IsArray && !IsList(type) && !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !typeof(Object).IsAssignableFrom(type))
                {
                    FillDefaults(value, p_depth + 1);
                    if (type.IsValueType)
                        field.SetValue(p_target, value);
                }
            }
        }
    }
}
