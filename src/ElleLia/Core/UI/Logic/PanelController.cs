using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// Drives one panel: the UI manager calls OnStart once, OnUpdate every frame and OnDispose at
    /// the end; the panel is shown and hidden through ShowHidePanel.
    /// </summary>
    public abstract class PanelController
    {
        public ISceneContainer SceneContainer { get; }
        public PanelReferences PanelReferences { get; }
        public IReadOnlyDictionary<string, TooltipController> Tooltips { get; }

        public bool IsActive { get; private set; }

        /// <summary>
        /// The panel starts shown or hidden as its object is in the scene.
        /// </summary>
        protected PanelController(ref PanelControllerBaseData p_baseData)
        {
            SceneContainer = p_baseData.SceneContainer;
            PanelReferences = p_baseData.PanelReferences;
            Tooltips = p_baseData.Tooltips;
            IsActive = PanelReferences.gameObject.activeSelf;
        }

        public virtual void OnStart() { }

        public virtual void OnUpdate() { }

        public virtual void OnDispose() { }

        /// <summary>
        /// Shows the panel's object.
        /// </summary>
        public virtual void ActivationLogic()
        {
            IsActive = true;
            PanelReferences.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the panel's object.
        /// </summary>
        public virtual void DeactivationLogic()
        {
            IsActive = false;
            PanelReferences.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows or hides the panel; nothing happens when it is already in that state.
        /// </summary>
        public void ShowHidePanel(bool p_show = true)
        {
            if (p_show == IsActive)
                return;

            if (p_show)
                ActivationLogic();
            else DeactivationLogic();
        }

        /// <summary>
        /// A free, visible cursor for UI, or a hidden one locked to the game view.
        /// </summary>
        protected void SetCursorAvailability(bool p_available)
        {
            Cursor.visible = p_available;
            Cursor.lockState = p_available ? CursorLockMode.None : CursorLockMode.Locked;
        }
    }
}
