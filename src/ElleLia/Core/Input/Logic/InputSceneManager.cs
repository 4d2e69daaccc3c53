using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Input.Logic
{
    /// <summary>
    /// The scene's input. The UI layout's actions fire only while UI input is enabled, that is
    /// while a subscriber of EnableUiInput answers true. PressClosePanel is the host's entry point:
    /// the key bound to the close-panel action (escape) was pressed.
    /// </summary>
    public class InputSceneManager : LogicManager<ISceneContainer>, IInputSceneManager
    {
        public event Func<bool> EnableUiInput;

        public UiInputLayout UiInputLayout { get; } = new UiInputLayout();

        public InputSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void PressClosePanel()
        {
            if (IsUiInputEnabled())
            {
                UiInputLayout.ClosePanel.Perform();
            }
        }

        private bool IsUiInputEnabled()
        {
            if (EnableUiInput == null)
            {
                return false;
            }

            foreach (Func<bool> query in EnableUiInput.GetInvocationList())
            {
                if (query())
                {
                    return true;
                }
            }
            return false;
        }
    }
}
