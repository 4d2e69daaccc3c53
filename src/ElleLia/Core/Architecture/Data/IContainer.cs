namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// What every container (project, scene, object) offers: its elements, looked up by type.
    /// </summary>
    public interface IContainer
    {
        /// <summary>
        /// The first element assignable to T, or null; when required a missing element is logged
        /// as an error.
        /// </summary>
        T GetElement<T>(bool p_required = false) where T : class;

        /// <summary>
        /// Registers an element; managers call it from their constructor.
        /// </summary>
        void AddElement(object p_element);
    }
}
