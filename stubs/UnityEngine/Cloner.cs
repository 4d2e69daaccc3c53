// Stand-in for the Unity engine's Instantiate of a GameObject hierarchy: copies every GameObject
// and component, copies serialized fields (arrays, lists and [Serializable] objects deeply) and
// points references to objects of the original hierarchy at their counterparts in the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// Returns the map from each original GameObject and component to its copy.
        /// </summary>
        internal static Dictionary<Object, Object> CloneHierarchy(GameObject p_original, Transform p_parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject root = CreateCopies(p_original, map);
            root.name = p_original.name + "(Clone)";

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                    CopySerializedFields(pair.Key, pair.Value, map);
            }

            if (p_parent != null)
            {
                root.transform.SetParentSilently(p_parent);
            }
            else
            {
                root.transform.localPosition = p_original.transform.position;
                root.transform.localRotation = p_original.transform.rotation;
            }

            if (root.activeInHierarchy)
                root.PropagateActive(true);
            return map;
        }

        private static GameObject CreateCopies(GameObject p_original, Dictionary<Object, Object> p_map)
        {
            var copy = new GameObject(p_original.name);
            copy.SetActiveSelfSilently(p_original.activeSelf);
            p_map[p_original] = copy;

            foreach (Component component in p_original.Components)
            {
                if (component is Transform)
                {
                    if (component.GetType() != typeof(Transform))
                        copy.AddComponentSilently(component.GetType());
                    p_map[component] = copy.transform;
                }
                else
                {
                    p_map[component] = copy.AddComponentSilently(component.GetType());
                }
            }

            for (int i = 0; i < p_original.transform.childCount; i++)
            {
                GameObject child = CreateCopies(p_original.transform.GetChild(i).gameObject, p_map);
                child.transform.SetParentSilently(copy.transform);
            }

            return copy;
        }

        internal static void CopySerializedFields(object p_source, object p_target, Dictionary<Object, Object> p_map)
        {
            foreach (FieldInfo field in SerializedFields.Of(p_source.GetType()))
            {
                field.SetValue(p_target, CloneValue(field.GetValue(p_source), p_map));
            }
        }

        private static object CloneValue(object p_value, Dictionary<Object, Object> p_map)
        {
            switch (p_value)
            {
                case null:
                    return null;
                case Object obj:
                    return p_map.TryGetValue(obj, out Object copy) ? copy : obj;
                case Array array:
                    Array arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CloneValue(array.GetValue(i), p_map), i);
                    return arrayCopy;
                case IList list when SerializedFields.IsList(list.GetType()):
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (object item in list) listCopy.Add(CloneValue(item, p_map));
                    return listCopy;
                case string:
                    return p_value;
            }

            Type type = p_value.GetType();
            // A struct comes back as it is, so its references to objects of the original hierarchy
            // still point at the original and its lists are shared; Unity's Instantiate copies and
            // remaps them as it does for classes.
            if (!type.IsClass || !SerializedFields.IsSerializableType(type))
                return p_value;
            object valueCopy = SerializedFields.New(type);
            CopySerializedFields(p_value, valueCopy, p_map);
            return valueCopy;
        }
    }
}
