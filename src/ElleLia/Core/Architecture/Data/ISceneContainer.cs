namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// The container of the loaded scene: its managers, plus the scene's dependency injection.
    /// </summary>
    public interface ISceneContainer : IContainer
    {
        IProjectContainer Project { get; }

        /// <summary>
        /// Resolves a binding of the scene's dependency injection container.
        /// </summary>
        T ResolveFromZenject<T>();
    }
}
