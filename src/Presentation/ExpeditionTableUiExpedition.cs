/*
 * Shows the information panel for the selected expedition pawn by switching among four
 * state-specific sub-panels: waiting, running, resetting and done. All four share one base type.
 * Initialize must run first: it stores the raids manager, passes the same dependencies to each
 * sub-panel and makes the waiting panel current. UpdateValues asks the raids manager for the
 * pawn's expedition controller, picks the sub-panel that matches its state, swaps it in through
 * ChangeController and then forwards the pawn to it. Open and Close act on this object together
 * with whichever sub-panel is current.
 */
using UnityEngine;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.Core.Architecture.Data;
using System.Dynamic;
using ElleLia.VF.Items.Inventory.Equipment.Logic;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpedition : MonoBehaviour
    {
        #region FIELDS

        [SerializeField] private ExpeditionTableUiExpeditionInformationDone _informationDone;
        [SerializeField] private ExpeditionTableUiExpeditionInformationResetting _informationResetting;
        [SerializeField] private ExpeditionTableUiExpeditionInformationWaiting _informationWaiting;
        [SerializeField] private ExpeditionTableUiExpeditionInformationRunning _informationRunning;

        private IRaidsSceneManager _raidsManager;

        private ExpeditionTableUiExpeditionInformation _currentInformation;

        private ExpeditionTableUISFXCollection _sfxCollection;

        private Camera _currentCamera;

        #endregion FIELDS



        #region INIT

        internal void Initialize(ILocalizationProjectManager p_localizationManager, IRaidsSceneManager p_raidsManager, TooltipController p_itemInfoTooltip, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _raidsManager = p_raidsManager;

            // The waiting panel stays current until the first UpdateValues picks another, so an
            // Open before any update shows it.
            _currentInformation = _informationWaiting;
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;

            _informationWaiting.Initialize(p_localizationManager, p_raidsManager, p_itemInfoTooltip, _sfxCollection);
            _informationDone.Initialize(p_localizationManager, p_raidsManager, p_itemInfoTooltip, _sfxCollection);
            _informationResetting.Initialize(p_localizationManager, p_raidsManager, p_itemInfoTooltip, _sfxCollection);
            _informationRunning.Initialize(p_localizationManager, p_raidsManager, p_itemInfoTooltip, _sfxCollection);
        }

        internal void Dispose()
        {
            _informationWaiting.Dispose();
            _informationDone.Dispose();
            _informationResetting.Dispose();
            _informationRunning.Dispose();
        }

        internal bool TryCloseSubPanels()
        {
            // The result is entirely the current sub-panel's; this object has no nested views of
            // its own.
            if(_currentInformation.TryCloseSubPanels())
            {
                return true;
            }
            return false;
        }

        internal void Open()
        {
            gameObject.SetActive(true);
            _currentInformation.Open();
        }

        internal void Close()
        {
            gameObject.SetActive(false);
            // This object and the current sub-panel are both deactivated, so the next Open must
            // re-enable both.
            _currentInformation.Close();
        }

        internal void UpdateValues(ExpeditionTablePawn p_pawn)
        {
            ExpeditionController expeditionController = _raidsManager.GetExpeditionController(p_pawn.ExpeditionDefiniton);

            // With no controller for the pawn's definition, nothing changes: the current sub-panel
            // keeps its old values.
            if (expeditionController == null) { return; }
            // States are tested in the order waiting, running, resetting, done, and the first true
            // one wins. If none is true, the previous sub-panel stays current and is only
            // refreshed.
            if(expeditionController.IsWaiting) 
            {
                ChangeController(_informationWaiting);
            } 
            else if(expeditionController.IsRunning)
            {
                ChangeController(_informationRunning);
            } 
            else if (expeditionController.IsResetting)
            {
                ChangeController(_informationResetting);
            }
            else if(expeditionController.IsDone)
            {
                ChangeController(_informationDone);
            }

            // The flag is true for the resetting and done panels. In those states rewards are read
            // from the raids manager's collected Rewards rather than from the definition's
            // configured assortments.
            _currentInformation.UpdateValues(p_pawn, _currentInformation is ExpeditionTableUiExpeditionInformationResetting || _currentInformation is ExpeditionTableUiExpeditionInformationDone);
        }

        private void ChangeController(ExpeditionTableUiExpeditionInformation p_controller)
        {
            // If the panel is already current, it is neither closed nor reopened, so repeated
            // updates in one state do not flicker.
            if (_currentInformation == p_controller) { return; }

            // The current panel is closed before the new one opens, which keeps only one sub-panel
            // visible.
            _currentInformation?.Close();
            _currentInformation = p_controller;
            _currentInformation.Open();
        }
        #endregion INIT
    }
}
