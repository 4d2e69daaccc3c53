/*
 * Settlement tab of the expedition table. It shows the settlement name, the free warriors and free
 * boats through two child widgets, and a list of running expeditions. Initialize stores the
 * managers and the expeditions tab and initializes the children. Open shows the panel, subscribes
 * to expedition state changes and rebuilds the list, while Dispose releases the children and the
 * subscription. Clicking a list entry forwards the matching pawn to the expeditions tab.
 */
using System;
using System.Linq;
using ElleLia.Core.UI.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.Settlement.Logic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    public class ExpeditionTableUiSettlement : MonoBehaviour
    {
        #region INSPECTOR

        [SerializeField] private Image _icon = default;
        [SerializeField] private TextMeshProUGUI _name = default;
        [SerializeField] private ExpeditionTableUiSettlementWarriors _settlementWarriors = default;
        [SerializeField] private ExpeditionTableUiSettlementBoats _settlementBoats = default;
        [SerializeField] private UiElement _expeditions = default;
        [SerializeField] private TextMeshProUGUI _noExpeditionsLabel = default;

        #endregion

        #region FIELDS

        private ISettlementSceneManager _settlementManager = default;
        private IRaidsSceneManager _raidsSceneManager = default;
        private IDateTimeSceneManager _dateTimeManager = default;

        private ExpeditionTableUiExpeditionsTab _expeditionTab = default;

        #endregion

        #region CORE METHODS

        internal void Initialize(ISettlementSceneManager p_settlementManager, IRaidsSceneManager p_raidsManager, IDateTimeSceneManager p_dateTimeManager, ExpeditionTableUiExpeditionsTab p_expeditionTab)
        {
            _settlementManager = p_settlementManager;
            _raidsSceneManager = p_raidsManager;
            _dateTimeManager = p_dateTimeManager;
            _expeditionTab = p_expeditionTab;

            _settlementWarriors.Initialize(p_raidsManager);
            _settlementBoats.Initialize(p_raidsManager);
        }

        internal void Dispose()
        {
            _settlementWarriors.Dispose();
            _settlementBoats.Dispose();

            _raidsSceneManager.OnExpeditionStateChanged -= ExpeditionStateChangedHandler;
        }

        internal void Open()
        {
            gameObject.SetActive(true);

            // Removing the handler before adding it keeps a single subscription even when Open
            // runs several times.
            _raidsSceneManager.OnExpeditionStateChanged -= ExpeditionStateChangedHandler;
            _raidsSceneManager.OnExpeditionStateChanged += ExpeditionStateChangedHandler;

            ShowExpeditionsDetails();
        }

        /// <summary>
        /// Close only hides the object and keeps the subscription, so state changes still rebuild
        /// the list while hidden, until Dispose runs.
        /// </summary>
        internal void Close()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Refreshes only the child widgets and the name; the expedition list is rebuilt by Open
        /// and by state changes.
        /// </summary>
        internal void UpdateValues()
        {
            _settlementWarriors.UpdateValues();
            _settlementBoats.UpdateValues();
            _name.text = _settlementManager.SettlementName;
        }

        private void ExpeditionStateChangedHandler(ExpeditionController p_controller)
        {
            ShowExpeditionsDetails();
        }

        private void ShowExpeditionsDetails()
        {
            // The list is rebuilt from scratch each time, so entries for expeditions that stopped
            // running disappear.
            _expeditions.DestroyAllRuntimeElements();

            foreach (SectorController sector in _raidsSceneManager.Sectors)
            {
                foreach (ExpeditionController expedition in sector.Expeditions)
                {
                    if (expedition.IsRunning == false) { continue; }

                    ExpeditionTableUiSettlementExpedition expeditionButton = _expeditions.AddRuntimeElement().GetComponent<ExpeditionTableUiSettlementExpedition>();
                    expeditionButton.Initialize(expedition, _dateTimeManager);

                    // The pawn is matched by reference to the same controller; when no pawn
                    // matches, Find returns null and the click passes that null on.
                    ExpeditionTablePawn pawn = _expeditionTab.Pawns.ToList().Find(x => x.ExpeditionController == expedition);
                    expeditionButton.Button.onClick.AddListener(() =>
                    {
                        _expeditionTab.PawnClickedHandler(pawn);
                    });
                }
            }

            // The placeholder label is shown only when no running expedition was added.
            _noExpeditionsLabel.gameObject.SetActive(_expeditions.RuntimeElements.Count <= 0);
        }

        #endregion
    }
}
