/*
 * Shows the number of free boats and refreshes it on every expedition state change. Initialize
 * subscribes to the raids manager and Dispose unsubscribes, so the two must be paired. The event
 * only fires on changes, so UpdateValues supplies the first value.
 */
using ElleLia.VF.Raids.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiSettlementBoats : MonoBehaviour
    {
        #region INSPECTOR

        [SerializeField] private TextMeshProUGUI _freeBoats = default;

        #endregion

        #region FIELDS

        private IRaidsSceneManager _raidsManager = default;
        
        #endregion

        #region CORE METHODS

        internal void Initialize(IRaidsSceneManager p_raidsManager)
        {
            _raidsManager = p_raidsManager;

            _raidsManager.OnExpeditionStateChanged += ExpeditionStateChangedHandler;
        }

        internal void Dispose()
        {
            _raidsManager.OnExpeditionStateChanged -= ExpeditionStateChangedHandler;
        }

        internal void UpdateValues()
        {
            UpdateFreeBoats();
        }

        #endregion

        #region RUNTIME METHODS

        private void UpdateFreeBoats()
        {
            // The count is read from BoatsController on each call, and nothing is cached here.
            _freeBoats.text = string.Format("{0}", _raidsManager.BoatsController.GetFreeBoatsCount());
        }

        private void ExpeditionStateChangedHandler(ExpeditionController p_expeditionController)
        {
            UpdateFreeBoats();
        }
        
        #endregion
    }
}
