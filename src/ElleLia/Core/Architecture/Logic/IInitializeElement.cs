namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// An element its container initializes once every element is registered.
    /// </summary>
    public interface IInitializeElement
    {
        void InitializeElement();
    }
}
