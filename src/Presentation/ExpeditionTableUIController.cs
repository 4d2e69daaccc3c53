/*
 * Runs an expedition-table panel. When the player starts interacting with an
 * ExpeditionTableObjectManager, it gives the table's pawns to the expeditions tab and shows the
 * panel. Activating the panel frees the cursor, hides the HUD, subscribes the close-panel input
 * and opens the tabs, and deactivating reverses each step. The close input closes the panel only
 * when neither tab had a sub-panel to close. The tabs and their content are built in OnStart,
 * which must run before activation.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.UI.Presentation;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Raids.Presentation
{
    public partial class ExpeditionTableUIController : PanelController
    {
        public ExpeditionTableUIController(ref PanelControllerBaseData p_baseData,
                                           ExpeditionTableUISFXCollection p_sfxCollection) : base(ref p_baseData)
        {
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;

            _inputSceneManager = SceneContainer.GetElement<IInputSceneManager>();
            // The delegate reads IsActive each time it is invoked, so UI input follows this
            // panel's current state.
            _inputSceneManager.EnableUiInput += () => IsActive;

            // Both tooltips are looked up by name once here and then shared with the tab content
            // below.
            ItemInfoTooltip = Tooltips["Hovered_Item_Info (Tooltip)"];
            ItemsListTooltip = Tooltips["Items_List (Tooltip)"];
        }

        public override void OnStart()
        {
            _raidsManager = SceneContainer.GetElement<IRaidsSceneManager>();
            _playerInteractionManager = SceneContainer.Project.Player.GetElement<IInteractionPlayerManager>();
            _playerInteractionManager.OnStartInteraction +=
                    InteractionStartedHandler;

            _hudController = SceneContainer.GetElement<IUiSceneManager>().GetPanel<HUDPanelController>();

            InitializeTabs();
            InitializeTabsContent();
        }

        public override void OnDispose()
        {
            _playerInteractionManager.OnStartInteraction -=
                    InteractionStartedHandler;

            _expeditionsContentController.Dispose();
            _warriorsContentController.Dispose();
        }

        /// <summary>
        /// Panel elements 1, 2 and 3 hold the tabs, the expeditions content and the warriors
        /// content, so the panel's element list must keep that order.
        /// </summary>
        private void InitializeTabs() =>
                _tabsController = new ExpeditionTableUiTabsController(PanelReferences.PanelElements[1], _sfxCollection);

        private void InitializeTabsContent()
        {
            InitializeExpeditionsContent();
            InitializeWarriorsContent();
        }

        private void InitializeExpeditionsContent()
        {
            var expeditionsElement = PanelReferences.PanelElements[2];
            _expeditionsContentController = expeditionsElement.GetReference<ExpeditionTableUiExpeditionsTab>();
            _expeditionsContentController.Initialize(expeditionsElement, SceneContainer, ItemInfoTooltip, _sfxCollection);
        }

        private void InitializeWarriorsContent()
        {
            var warriorsElement = PanelReferences.PanelElements[3];
            _warriorsContentController = warriorsElement.GetReference<ExpeditionTableUiWarriorsTab>();
            _warriorsContentController.Initialize(warriorsElement, SceneContainer, ItemInfoTooltip, ItemsListTooltip, _sfxCollection);
        }

        public override void OnUpdate() { }

        public override void ActivationLogic()
        {
            base.ActivationLogic();
            SetCursorAvailability(true);

            _hudController.ShowHidePanel(false);

            // The handler is added only on activation and removed on deactivation, so it does not
            // stack up when the panel is opened again.
            ActivateInputs();

            _tabsController.Open();
        }

        private void ActivateInputs() =>
                _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed += InputEscapeHandler;

        public override void DeactivationLogic()
        {
            base.DeactivationLogic();
            SetCursorAvailability(false);

            // Shows the HUD again after activation hid it.
            _hudController.ShowHidePanel();

            DeactivateInputs();

            _tabsController.Close();
        }

        private void DeactivateInputs() =>
                _inputSceneManager.UiInputLayout.ClosePanel.OnPerformed -= InputEscapeHandler;

        private void Open()
        {
            // The pawns are read from the table's children on every open, so the tab sees the
            // table's current pawns.
            var pawns = _expeditionTableManager.Container.GameObject.GetComponentsInChildren<ExpeditionTablePawn>();
            _expeditionsContentController.UpdatePawns(pawns);
            ShowHidePanel();
        }

        private void Close()
        {
            ShowHidePanel(false);
            // The interaction is finished only after the panel is hidden, which lets the player
            // interact with the table again.
            _expeditionTableManager.FinishInteraction();
        }

        private void InputEscapeHandler()
        {
            // Each escape press closes one layer. Open sub-panels close first, and the panel
            // itself closes only when neither tab had one open.
            if (_expeditionsContentController.TryCloseSubPanels()) return;
            if (_warriorsContentController.TryCloseSubPanels()) return;

            Close();
        }

        private void InteractionStartedHandler(IInteractableObjectManager p_interactableManager, RaycastHit p_raycastHit)
        {
            // Other interactables are ignored. The table is stored so that Close can finish the
            // interaction with it.
            if (p_interactableManager is not ExpeditionTableObjectManager t) return;

            _expeditionTableManager = t;
            Open();
        }
    }
}
