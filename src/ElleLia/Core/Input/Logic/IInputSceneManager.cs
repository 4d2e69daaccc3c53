using System;

namespace ElleLia.Core.Input.Logic
{
    public interface IInputSceneManager
    {
        /// <summary>
        /// Asked whether UI input should be on; any subscriber answering true keeps it on.
        /// </summary>
        event Func<bool> EnableUiInput;

        UiInputLayout UiInputLayout { get; }
    }
}
