/*
 * Timer element for one boat. Once UpdateValues assigns a boat, Update shows its expedition's Time
 * every frame and destroys the element when the boat no longer has an expedition.
 */
using ElleLia.VF.Raids.Logic;
using TMPro;
using UnityEngine;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiSettlementBoat : MonoBehaviour
    {
        #region INSPECTOR

        [SerializeField] private TextMeshProUGUI _timer = default;

        #endregion

        #region FIELDS

        private BoatController _boatController = default;

        #endregion

        #region CORE METHODS

        internal void UpdateValues(BoatController p_boatController)
        {
            _boatController = p_boatController;
        }

        #endregion

        #region RUNTIME METHODS

        private void Update()
        {
            // Nothing happens until UpdateValues has assigned a boat.
            if (_boatController == null) { return; }

            if(_boatController.Expedition == null)
            {
                Destroy(this.gameObject);
                return;
            }

            _timer.text = FormatTime();
        }

        private string FormatTime()
        {
            ulong time = _boatController.Expedition.Time;
            // Example: a Time of 65 becomes "01:05".
            return string.Format("{0:00}:{1:00}", time / 60, time % 60);
        }

        #endregion
    }
}
