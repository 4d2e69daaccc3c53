using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// A manager living in a container, initialized and disposed by it.
    /// </summary>
    public interface ILogicManager<TContainer> : IInitializeElement, IDisposeElement where TContainer : IContainer
    {
        TContainer Container { get; }
    }
}
