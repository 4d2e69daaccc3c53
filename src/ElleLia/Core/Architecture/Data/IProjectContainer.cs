namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// The container living for the whole game: project managers, the databases and the player.
    /// </summary>
    public interface IProjectContainer : IContainer
    {
        DatabasesRegistry Databases { get; }
        IObjectContainer Player { get; }
    }
}
