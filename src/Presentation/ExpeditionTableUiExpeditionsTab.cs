/*
 * Runs the expeditions tab of the table UI. Clicking a pawn on the table selects it, and the
 * selection opens either the expedition information panel or the settlement panel, never both at
 * once. Initialize gets the localization, settlement, raids and date-time managers from the scene
 * container, looks up both panels by reference name and initializes them hidden. UpdatePawns must
 * supply the pawn array before the tab opens, because OnOpened attaches a controller and click
 * handler to each pawn and OnClosed detaches them. While the tab is open, it refreshes the
 * selected pawn's panel whenever the raids manager reports an expedition state change.
 */
using System;
using UnityEngine;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Logic;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpeditionsTab : ExpeditionTableUiTabContent
    {
        #region FIELDS

        private IRaidsSceneManager _raidsManager;
        private IDateTimeSceneManager _dateTimeManager;

        private UiElement _uiElement;

        private Camera _currentCamera;

        private ExpeditionTableUiExpedition _expeditionController;
        private ExpeditionTableUiSettlement _settlementController;

        private ExpeditionTableUISFXCollection _sfxCollection;

        private ExpeditionTablePawn[] _pawns;
        private ExpeditionTablePawn _selectedPawn;

        private TooltipController _itemInfoTooltip;

        #endregion FIELDS



        #region PROPERTIES

        public ExpeditionTablePawn[] Pawns => _pawns;

        #endregion PROPERTIES



        #region INIT

        internal void Initialize(UiElement p_uiElement, ISceneContainer p_sceneContainer, TooltipController p_itemInfoTooltip, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _uiElement = p_uiElement;
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;

            // Localization is taken from the project-level container, while the other managers
            // come from the scene itself.
            ILocalizationProjectManager localizationProjectManager = p_sceneContainer.Project.GetElement<ILocalizationProjectManager>();
            ISettlementSceneManager settlementManager = p_sceneContainer.GetElement<ISettlementSceneManager>();

            _itemInfoTooltip = p_itemInfoTooltip;
            _raidsManager = p_sceneContainer.GetElement<IRaidsSceneManager>();
            _dateTimeManager = p_sceneContainer.GetElement<IDateTimeSceneManager>();

            InitializeExpeditionInformation(localizationProjectManager);
            InitializeSettlement(settlementManager);
        }

        internal void Dispose()
        {
            _expeditionController.Dispose();
            _settlementController.Dispose();
        }

        private void InitializeExpeditionInformation(ILocalizationProjectManager p_localizationManager)
        {
            // The panel is found by the reference name "Expedition" in the UI element, and that
            // name must match its setup.
            _expeditionController = _uiElement.GetReference<ExpeditionTableUiExpedition>("Expedition");
            _expeditionController.Initialize(p_localizationManager, _raidsManager ,_itemInfoTooltip, _sfxCollection);
            // Both panels start hidden and open only when a matching pawn is selected.
            _expeditionController.gameObject.SetActive(false);
        }

        private void InitializeSettlement(ISettlementSceneManager p_settlementManager)
        {
            _settlementController = _uiElement.GetReference<ExpeditionTableUiSettlement>("Settlement");
            _settlementController.Initialize(p_settlementManager, _raidsManager, _dateTimeManager, this);
            _settlementController.gameObject.SetActive(false);
        }

        private void ExpeditionStateChangedHandler(ExpeditionController p_expeditionController)
        {
            // With no pawn selected there is nothing to refresh, so state changes are ignored.
            if (_selectedPawn == null)
            {
                return;
            }
            // The state may have moved to another sub-panel, so the panel is rebuilt. The tooltip
            // is hidden because the reward elements it described are destroyed and rebuilt.
            _expeditionController.UpdateValues(_selectedPawn);
            _itemInfoTooltip.HideTooltip();
        }

        #endregion INIT



        #region PAWNS

        internal void UpdatePawns(ExpeditionTablePawn[] p_pawns)
        {
            _pawns = p_pawns;
        }

        public bool TryCloseSubPanels()
        {
            // First the expedition panel gets a chance to close its own nested views. Only if it
            // closes nothing is the selected pawn deselected and both panels closed. The method
            // returns false only when nothing was open and nothing was selected.
            if(!_expeditionController.TryCloseSubPanels())
            {
                if (_selectedPawn != null)
                {
                    _itemInfoTooltip.HideTooltip();
                    _settlementController.Close();
                    _expeditionController.Close();
                    _selectedPawn.ToggleSelection(false);
                    _selectedPawn = null;
                    return true;
                }
                return false;
            }
            return true;
        }

        #endregion PAWNS



        #region TAB CONTENT

        protected override void OnOpened()
        {
            ActivatePawns();
            // This subscription is paired with the unsubscription in OnClosed, so state changes
            // reach the tab only while it is open.
            _raidsManager.OnExpeditionStateChanged += ExpeditionStateChangedHandler;
        }

        protected override void OnClosed()
        {
            _expeditionController.Close();
            _settlementController.Close();
            DeactivatePawns();
            _itemInfoTooltip.HideTooltip();
            _raidsManager.OnExpeditionStateChanged -= ExpeditionStateChangedHandler;
        }

        private void ActivatePawns()
        {
            for (int i = 0; i < _pawns.Length; i++)
            {
                ExpeditionTablePawn pawn = _pawns[i];
                // Only pawns with a definition get a controller. Other pawns keep null, which
                // DeactivatePawns set when the tab last closed.
                if (pawn.ExpeditionDefiniton != null)
                {
                    ExpeditionController controller = _raidsManager.GetExpeditionController(pawn.ExpeditionDefiniton);
                    pawn.ExpeditionController = controller;
                }
                pawn.OnClicked += PawnClickedHandler;
            }
        }

        /// <summary>
        /// Controllers are cleared so a closed tab holds no expedition references; the selected
        /// pawn loses its highlight and the selection is cleared.
        /// </summary>
        private void DeactivatePawns()
        {
            _selectedPawn?.ToggleSelection(false);
            _selectedPawn = null;

            for (int i = 0; i < _pawns.Length; i++)
            {
                ExpeditionTablePawn pawn = _pawns[i];
                pawn.ExpeditionController = null;
                pawn.OnClicked -= PawnClickedHandler;
            }
        }

        public void PawnClickedHandler(ExpeditionTablePawn p_pawn)
        {
            // Filters run in order: null pawns are ignored, boats are ignored, and locked
            // expeditions are ignored. The lock check relies on the controller that ActivatePawns
            // attached.
            if (p_pawn == null) { return; }
            if (p_pawn.Type == PawnType.Boat) { return; }
            if (p_pawn.Type == PawnType.Expedition && p_pawn.ExpeditionController.IsLocked) { return; }

            // The previous pawn is unhighlighted before the new one is highlighted, so at most one
            // pawn shows as selected.
            _selectedPawn?.ToggleSelection(false);
            _selectedPawn = p_pawn;
            _selectedPawn.ToggleSelection(true);

            if (_selectedPawn.Type == PawnType.Expedition)
            {
                ExpeditionPawnClickedHandler();
                return;
            }

            // A pawn of any other type is highlighted but opens no panel.
            if (_selectedPawn.Type == PawnType.Settlement)
            {
                SettlementPawnClickedHandler();
                return;
            }
        }

        private void ExpeditionPawnClickedHandler()
        {
            _sfxCollection.TargetButtonSFX?.Post(_currentCamera.gameObject);
            // The settlement panel is closed first so only one panel shows. UpdateValues runs
            // before Open, so the sub-panel that matches the expedition's state is the one opened.
            _settlementController.Close();
            _expeditionController.UpdateValues(_selectedPawn);
            _expeditionController.Open();
        }

        private void SettlementPawnClickedHandler()
        {
            _sfxCollection.SettlementButtonSFX?.Post(_currentCamera.gameObject);
            // This mirrors the expedition case: the expedition panel is closed before the
            // settlement panel is refreshed and opened.
            _expeditionController.Close();
            _settlementController.UpdateValues();
            _settlementController.Open();
        }

        #endregion TAB CONTENT
    }

}
