using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// An asset listing elements of one kind.
    /// </summary>
    public abstract class DatabaseSO<T> : ScriptableObject, IDatabase where T : DatabaseElementSO
    {
        public abstract T[] Elements { get; set; }

        /// <summary>
        /// Returns the first element with the ID, or null. When required, a missing element is
        /// logged as an error.
        /// </summary>
        public T GetElementByID(UintID p_id, bool p_required = false)
        {
            foreach (T element in Elements)
            {
                if (element != null && element.ElementID == p_id)
                    return element;
            }

            if (p_required)
                Debug.LogError($"Element with ID \"{p_id.ToHex()}\" not found in database \"{name}\"!");
            return null;
        }

        DatabaseElementSO IDatabase.FindElement(UintID p_id) => GetElementByID(p_id);
    }
}
