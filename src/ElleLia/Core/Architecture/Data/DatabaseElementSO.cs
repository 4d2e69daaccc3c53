using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// An asset stored in a database, found there by its ID.
    /// </summary>
    public abstract class DatabaseElementSO : ScriptableObject
    {
        [SerializeField] private UintID _elementID;

        public UintID ElementID => _elementID;

        /// <summary>
        /// The asset name unless a subclass makes a readable one.
        /// </summary>
        public virtual string ElementName => name;
    }
}
