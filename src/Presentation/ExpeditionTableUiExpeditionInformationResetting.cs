/*
 * Resetting-state panel that adds a countdown to the base display. After the base fills the panel,
 * Update rewrites the timer text every frame from the definition's regeneration time and the
 * controller's progress. The controller it reads is set by UpdateValues, and until that runs the
 * timer is left untouched.
 */
using System;
using UnityEngine;
using TMPro;
using ElleLia.VF.Raids.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.Core.Localization.Logic;
using ElleLia.VF.Items.Inventory.Equipment.Logic;
using ElleLia.VF.Raids.Data;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpeditionInformationResetting : ExpeditionTableUiExpeditionInformation
    {
        [SerializeField] private TextMeshProUGUI _timer;

        #region INIT

        internal override void UpdateValues(ExpeditionTablePawn p_pawn, bool p_isReadingRewardsFromChest)
        {
            base.UpdateValues(p_pawn, p_isReadingRewardsFromChest);
            _expeditionController = _raidsManager.GetExpeditionController(_expeditionDefinition);
        }
        #endregion INIT



        #region UPDATE

        private void Update()
        {
            // Before the first UpdateValues there is no controller, so no timer text is written.
            if (_expeditionController == null) { return; }

            UpdateTimer();
        }

        private void UpdateTimer()
        {
            _timer.text = FormatTime();
        }

        private string FormatTime()
        {
            int daysInMinutes = _expeditionController.Definition.RegenerationTime.Days * 24 * 60;
            int hoursInMinutes = _expeditionController.Definition.RegenerationTime.Hours * 60;
            int minutes = _expeditionController.Definition.RegenerationTime.Minutes;

            // The whole regeneration time in minutes is scaled by the unfinished fraction, 1 -
            // Progress, then rounded. For example, 1 day 2 h 30 min is 1590 minutes, and at
            // progress 0.2 that gives 1272 minutes, shown as "21:12".
            int remainingMinutes = Mathf.Abs(Mathf.RoundToInt((daysInMinutes + hoursInMinutes + minutes) * (1 - _expeditionController.Progress)));

            // Hours are not capped at 24, so a long wait shows total hours before the colon.
            return string.Format("{0:00}:{1:00}", remainingMinutes / 60, remainingMinutes % 60);
        }
        #endregion UPDATE
    }
}
