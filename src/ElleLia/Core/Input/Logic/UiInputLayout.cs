namespace ElleLia.Core.Input.Logic
{
    /// <summary>
    /// The input actions of the UI.
    /// </summary>
    public class UiInputLayout
    {
        public InputActionHandler ClosePanel { get; } = new InputActionHandler();
    }
}
