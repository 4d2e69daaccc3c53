using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// Base of managers: keeps the container and registers the manager with it, so creating the
    /// manager is enough to install it.
    /// </summary>
    public abstract class LogicManager<TContainer> where TContainer : IContainer
    {
        public TContainer Container { get; }

        protected LogicManager(TContainer p_container)
        {
            Container = p_container;
            p_container.AddElement(this);
        }
    }
}
