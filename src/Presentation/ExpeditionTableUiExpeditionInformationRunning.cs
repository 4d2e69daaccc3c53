/*
 * Shows an expedition that is already running and lets the player cancel it. Initialize wires the
 * cancel button and Dispose unwires it. Each UpdateValues call lets the base class refresh first.
 * It then rewrites the statistics, clears the bonuses area and rebuilds one read-only element per
 * warrior in the expedition. While the object is active, Update redraws the time text every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ElleLia.VF.Raids.Logic;
using ElleLia.Core.Localization.Logic;
using ElleLia.Core.UI.Logic;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpeditionInformationRunning : ExpeditionTableUiExpeditionInformation
    {
        #region INSPECTOR

        [SerializeField] protected TextMeshProUGUI _winningChance = default;
        [SerializeField] protected Button _mainButton = default;
        [SerializeField] protected TextMeshProUGUI _favorPointsRequirement = default;
        [SerializeField] protected Transform _warriorsGroup = default;
        [SerializeField] protected GameObject _warriorPrefab = default;
        [SerializeField] protected TextMeshProUGUI _powerStatistic = default;
        [SerializeField] protected TextMeshProUGUI _defenceStatistic = default;
        [SerializeField] protected Transform _bonusesGroup = default;
        [SerializeField] protected GameObject _bonusPrefab = default;
        [SerializeField] protected TextMeshProUGUI _noEffectBonusInfo = default;

        #endregion

        #region CORE METHODS

        internal override void Initialize(ILocalizationProjectManager p_localizationManager, IRaidsSceneManager p_raidsManager, TooltipController p_itemInfoTooltip, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            base.Initialize(p_localizationManager, p_raidsManager, p_itemInfoTooltip, p_sfxCollection);

            // The listener is removed only in Dispose, so Initialize and Dispose must come in
            // pairs or a click would cancel more than once.
            _mainButton.onClick.AddListener(CancelButtonClickedHandler);
        }

        internal override void Dispose()
        {
            base.Dispose();

            _mainButton.onClick.RemoveListener(CancelButtonClickedHandler);
        }

        #endregion

        #region RUNTIME METHODS

        private void Update()
        {
            if (gameObject.activeSelf == false) { return; }

            // Time
            ulong time = _expeditionController.Time;
            // Example: a Time of 125 shows "02:05", which is the quotient by 60 and then the
            // remainder, each padded to two digits.
            _time.text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
        }

        internal override void UpdateValues(ExpeditionTablePawn p_pawn, bool p_isReadingRewardsFromChest)
        {
            // The base call runs first because the helpers below read _expeditionController and
            // _expeditionDefinition, which this class never assigns.
            base.UpdateValues(p_pawn, p_isReadingRewardsFromChest);

            UpdateStatistics();
            UpdateBonusesGroup();
            UpdateWarriorsGroup();
            UpdateButton();
        }

        private void UpdateButton()
        {
            // Once the expedition is raided, the cancel button stays visible but cannot be
            // clicked.
            _mainButton.interactable = !_expeditionController.IsRaided;
        }

        private void UpdateStatistics()
        {
            // The ".00" format has no required integer digit, so 0.5 prints ".50" while 12.345
            // prints "12.35".
            _powerStatistic.text = string.Format("{0:.00}", _expeditionController.PowerPoints);
            _defenceStatistic.text = string.Format("{0:.00}", _expeditionController.DefencePoints);
            _winningChance.text = string.Format("{0}%", _expeditionController.WinningChance);
            // With no favor requirement the label is a plain "0"; otherwise it is the amount
            // followed by the god's name in brackets, e.g. "30 (Name)".
            _favorPointsRequirement.text = _expeditionDefinition.AreFavorPointsRequired ? string.Format("{0} ({1})", _expeditionDefinition.FavorPointsAmount, _expeditionDefinition.God.Name) : "0";
        }

        private void UpdateBonusesGroup()
        {
            // Old bonus entries are removed and the no-effect label is always shown, because no
            // bonus element is created here.
            RemoveChildrenFromGroup(_bonusesGroup);

            _noEffectBonusInfo.enabled = true;
        }

        private void UpdateWarriorsGroup()
        {
            // The list is rebuilt from scratch on every refresh, so it always matches the
            // controller's current Warriors array.
            RemoveChildrenFromGroup(_warriorsGroup);

            for (int i = 0; i < _expeditionController.Warriors.Length; i++)
            {
                CreateWarriorElement(_expeditionController.Warriors[i]);
            }
        }

        private void CreateWarriorElement(WarriorController p_warriorController)
        {
            ExpeditionTableUiWarrior uiController = Instantiate(_warriorPrefab, _warriorsGroup).GetComponent<ExpeditionTableUiWarrior>();
            // The Button component is disabled and IsAvailable is cleared, so these elements only
            // display a warrior and ignore clicks.
            uiController.Button.enabled = false;
            uiController.IsAvailable = false;

            uiController.WarriorController = p_warriorController;
            uiController.UpdateValues(p_warriorController);
        }

        private void CancelButtonClickedHandler()
        {
            _sfxCollection.CancelButtonSFX?.Post(_currentCamera.gameObject);

            _raidsManager.CancelExpedition(_expeditionDefinition);
        }

        #endregion
    }
}
