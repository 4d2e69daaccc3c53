using System;

namespace ElleLia.Core.Input.Logic
{
    /// <summary>
    /// One input action; Perform is called by the input system when the action's binding fires.
    /// </summary>
    public class InputActionHandler
    {
        public event Action OnPerformed;

        public void Perform()
        {
            OnPerformed?.Invoke();
        }
    }
}
