using System;
using System.Linq;
using System.Reflection;
using ElleLia.Core.UI.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Example
{
    /// <summary>
    /// The host's part of a scene's serialized data: sets serialized fields, as the scene file
    /// (or the inspector) gives them, and reads what a component shows.
    /// </summary>
    public static class Inspector
    {
        /// <summary>
        /// Sets a serialized field, as editing the object in the inspector would.
        /// </summary>
        public static void SetField(object p_target, string p_field, object p_value)
        {
            Field(p_target, p_field).SetValue(p_target, p_value);
        }

        /// <summary>
        /// Sets serialized fields from name and value pairs, as the inspector would.
        /// </summary>
        public static T Set<T>(T p_target, params object[] p_fields)
        {
            for (int i = 0; i < p_fields.Length; i += 2)
            {
                SetField(p_target, (string)p_fields[i], p_fields[i + 1]);
            }
            return p_target;
        }

        /// <summary>
        /// The value of a field of the target, as the inspector shows it.
        /// </summary>
        public static T Get<T>(object p_target, string p_field)
        {
            return (T)Field(p_target, p_field).GetValue(p_target);
        }

        /// <summary>
        /// A UiElement on the transform holding the references given as name and target pairs.
        /// </summary>
        public static UiElement Element(Transform p_transform, params object[] p_references)
        {
            return Set(new UiElement(), "_transform", p_transform, "_references", p_references.Chunk(2)
                .Select(x => Set(new UiElementReference(), "_name", x[0], "_target", x[1])).ToArray());
        }

        public static GameObject Child(string p_name, Transform p_parent)
        {
            var child = new GameObject(p_name);
            child.transform.SetParent(p_parent);
            return child;
        }

        private static FieldInfo Field(object p_target, string p_field)
        {
            for (Type type = p_target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(p_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(p_target.GetType().Name, p_field);
        }
    }
}
