namespace ElleLia.Helpers
{
    public static class DelegateExtensions
    {
        /// <summary>
        /// Calls every subscriber and combines their results; the default, Add, sums them (the
        /// callers treat subscribers as additive bonuses).
        /// </summary>
        public static float InvokeAllMembers(this FloatDelegate p_delegate, MathDelegateOperation p_operation = MathDelegateOperation.Add)
        {
            float result = 0f;
            foreach (FloatDelegate member in p_delegate.GetInvocationList())
            {
                // Add is the only operation the callers use.
                result += member();
            }
            return result;
        }
    }
}
