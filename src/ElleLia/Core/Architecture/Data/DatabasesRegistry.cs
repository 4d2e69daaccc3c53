using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// The project's database assets, looked up by type.
    /// </summary>
    public class DatabasesRegistry
    {
        private readonly List<ScriptableObject> _databases;

        public DatabasesRegistry(IEnumerable<ScriptableObject> p_databases)
        {
            _databases = new List<ScriptableObject>(p_databases);
        }

        /// <summary>
        /// The first database of the type, or null (logged as an error when required).
        /// </summary>
        public T GetElement<T>(bool p_required = false) where T : class
        {
            foreach (ScriptableObject database in _databases)
            {
                if (database is T found)
                    return found;
            }

            if (p_required)
                Debug.LogError($"Database of type \"{typeof(T).Name}\" not found!");
            return null;
        }

        /// <summary>
        /// Every database of the type in registration order; an empty array when there is none
        /// (logged as an error when required).
        /// </summary>
        public T[] GetDatabasesOfType<T>(bool p_required = false) where T : class
        {
            List<T> found = new List<T>();
            foreach (ScriptableObject database in _databases)
            {
                if (database is T typed)
                    found.Add(typed);
            }

            if (p_required && found.Count == 0)
                Debug.LogError($"No database of type \"{typeof(T).Name}\" found!");
            return found.ToArray();
        }

        /// <summary>
        /// The first element with the ID and of the type in any database, or null (logged as an
        /// error when required).
        /// </summary>
        public T GetDatabaseElement<T>(UintID p_id, bool p_required = false) where T : DatabaseElementSO
        {
            foreach (ScriptableObject database in _databases)
            {
                if (database is IDatabase searchable && searchable.FindElement(p_id) is T element)
                    return element;
            }

            if (p_required)
                Debug.LogError($"Element \"{typeof(T).Name}\" with ID \"{p_id.ToHex()}\" not found in any database!");
            return null;
        }
    }
}
