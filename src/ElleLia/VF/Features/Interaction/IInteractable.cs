using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Features.Interaction
{
    /// <summary>
    /// Anything that can be interacted with, reachable through its object container.
    /// </summary>
    public interface IInteractable
    {
        IObjectContainer Container { get; }
    }
}
