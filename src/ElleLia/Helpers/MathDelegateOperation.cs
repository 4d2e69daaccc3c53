namespace ElleLia.Helpers
{
    /// <summary>
    /// How InvokeAllMembers combines the results of a delegate's subscribers.
    /// </summary>
    public enum MathDelegateOperation
    {
        Add = 0
    }
}
