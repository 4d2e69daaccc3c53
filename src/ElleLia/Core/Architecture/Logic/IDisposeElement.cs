namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// An element its container disposes when the container goes away.
    /// </summary>
    public interface IDisposeElement
    {
        void DisposeElement();
    }
}
