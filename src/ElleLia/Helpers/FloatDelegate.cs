namespace ElleLia.Helpers
{
    /// <summary>
    /// A handler that supplies a value, e.g. a modifier; several may subscribe to one event.
    /// </summary>
    public delegate float FloatDelegate();
}
