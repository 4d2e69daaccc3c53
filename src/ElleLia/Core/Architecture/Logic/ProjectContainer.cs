using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Lives for the whole game: project managers, the databases and the player's container.
    /// </summary>
    public class ProjectContainer : ElementsContainer, IProjectContainer
    {
        public DatabasesRegistry Databases { get; }
        public IObjectContainer Player { get; private set; }

        public ProjectContainer(DatabasesRegistry p_databases)
        {
            Databases = p_databases;
        }

        public void SetPlayer(IObjectContainer p_player)
        {
            Player = p_player;
        }
    }
}
