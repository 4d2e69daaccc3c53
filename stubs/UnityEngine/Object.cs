// Stand-in for the Unity engine's Object: the base of everything the engine owns. It holds the
// name, clones with Instantiate (see Cloner), destroys with Destroy (deferred to the end of the
// frame, see PlayerLoop) and has the engine's null rule: a destroyed object equals null and is false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static readonly List<Object> s_pendingDestroy = new List<Object>();

        private string _name = string.Empty;

        internal bool IsDestroyed { get; private set; }

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        public static T Instantiate<T>(T p_original) where T : Object => Instantiate(p_original, null);

        /// <summary>
        /// Clones a GameObject (or a component's GameObject) with its children and components under
        /// p_parent, keeping the original's local placement; without a parent the clone sits where
        /// the original is in the world. Other objects are copied field by field.
        /// </summary>
        public static T Instantiate<T>(T p_original, Transform p_parent) where T : Object
        {
            if (p_original is GameObject gameObject)
            {
                return (T)Cloner.CloneHierarchy(gameObject, p_parent)[gameObject];
            }
            if (p_original is Component component)
            {
                return (T)Cloner.CloneHierarchy(component.gameObject, p_parent)[component];
            }
            var copy = (Object)SerializedFields.New(p_original.GetType());
            Cloner.CopySerializedFields(p_original, copy, new Dictionary<Object, Object>());
            copy.name = p_original.name + "(Clone)";
            (copy as ScriptableObject)?.SendLoaded();
            return (T)copy;
        }

        /// <summary>
        /// Marks the object for destruction at the end of the current frame (PlayerLoop.Frame).
        /// </summary>
        public static void Destroy(Object p_object)
        {
            if (p_object is null || p_object.IsDestroyed || s_pendingDestroy.Contains(p_object))
                return;
            s_pendingDestroy.Add(p_object);
        }

        internal static void DestroyPending()
        {
            while (s_pendingDestroy.Count > 0)
            {
                Object[] batch = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object obj in batch)
                {
                    if (!obj.IsDestroyed)
                        obj.DestroyNow();
                }
            }
        }

        internal virtual void DestroyNow()
        {
            Messages.Send(this, "OnDestroy");
            MarkDestroyed();
        }

        internal void MarkDestroyed() => IsDestroyed = true;

        public static bool operator ==(Object p_left, Object p_right)
        {
            bool leftNull = p_left is null || p_left.IsDestroyed;
            bool rightNull = p_right is null || p_right.IsDestroyed;
            if (leftNull || rightNull)
                return leftNull && rightNull;
            return ReferenceEquals(p_left, p_right);
        }

        public static bool operator !=(Object p_left, Object p_right) => !(p_left == p_right);

        public static implicit operator bool(Object p_object) => p_object is not null && !p_object.IsDestroyed;

        public override bool Equals(object p_other) => p_other is Object other ? this == other : p_other is null && IsDestroyed;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => $"{name} ({GetType().FullName})";
    }
}
