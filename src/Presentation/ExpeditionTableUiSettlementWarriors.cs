/*
 * Shows the number of free warriors reported by the raids manager. The count is recomputed
 * whenever a warrior is added or removed or an expedition changes state. Initialize subscribes all
 * three handlers and Dispose removes them, so the two must be paired.
 */
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Raids.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiSettlementWarriors : MonoBehaviour
    {
        #region INSPECTOR

        [SerializeField] private TextMeshProUGUI _warriorsAmount = default;

        #endregion

        #region FIELDS

        private IRaidsSceneManager _raidsManager = default;

        #endregion

        #region CORE METHODS

        internal void Initialize(IRaidsSceneManager p_raidsManager)
        {
            _raidsManager = p_raidsManager;

            _raidsManager.OnWarriorAdded += OnWarriorChange;
            _raidsManager.OnWarriorRemoved += OnWarriorChange;

            _raidsManager.OnExpeditionStateChanged += ExpeditionStateChangedHandler;
        }

        internal void Dispose()
        {
            _raidsManager.OnWarriorAdded -= OnWarriorChange;
            _raidsManager.OnWarriorRemoved -= OnWarriorChange;

            _raidsManager.OnExpeditionStateChanged -= ExpeditionStateChangedHandler;
        }

        internal void UpdateValues()
        {
            // The value is recomputed from the manager each time instead of being tracked as a
            // counter, so any of the three events yields a fresh figure.
            _warriorsAmount.text = string.Format("{0}", _raidsManager.GetFreeWarriorsAmount());
        }

        #endregion

        #region RUNTIME METHODS

        private void ExpeditionStateChangedHandler(ExpeditionController p_controller)
        {
            UpdateValues();
        }

        /// <summary>
        /// Added and removed warriors share this handler, and it refreshes the count without
        /// reading the warrior passed in.
        /// </summary>
        private void OnWarriorChange(WarriorController p_controller)
        {
            UpdateValues();
        }

        #endregion
    }
}
