/*
 * Lets the player draft warriors for an expedition that has not started and send it. UpdateValues
 * rebuilds one slot per allowed warrior, then recomputes the statistics and the requirement state.
 * Clicking an empty slot opens the warrior selection panel, and its OnSelected callback drafts the
 * chosen warrior into that slot. Clicking a filled slot releases its warrior. _draftedWarriors is
 * the shared state: the statistics sum it, the slot ordering follows it and HasEnoughWarriors
 * checks its size. CheckRequirements leaves exactly one of the send, requirements and
 * lack-of-boats buttons active.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using ElleLia.Core.Localization.Logic;
using ElleLia.VF.Gods.Logic;
using ElleLia.VF.Raids.Logic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Logic;
using UnityEngine.UI;
using UnityEngine;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpeditionInformationWaiting : ExpeditionTableUiExpeditionInformation
    {
        #region INSPECTOR

        [SerializeField] protected TextMeshProUGUI _winningChance = default;
        [SerializeField] protected TextMeshProUGUI _favorPointsRequirement = default;
        [SerializeField] protected Button _mainButton = default;
        [SerializeField] protected GameObject _lackOfBoatsButton = default;
        [SerializeField] protected GameObject _requirementsButton = default;
        [SerializeField] protected Transform _warriorsGroup = default;
        [SerializeField] protected GameObject _warriorPrefab = default;
        [SerializeField] protected Sprite _emptyWarrior = default;
        [SerializeField] protected Sprite _notEmptyWarrior = default;
        [SerializeField] protected TextMeshProUGUI _powerStatistic = default;
        [SerializeField] protected TextMeshProUGUI _defenceStatistic = default;
        [SerializeField] protected Transform _bonusesGroup = default;
        [SerializeField] protected GameObject _bonusPrefab = default;
        [SerializeField] protected TextMeshProUGUI _noEffectBonusInfo = default;
        [SerializeField] protected ExpeditionTableUiExpeditionWarriorSelection _warriorSelection = default;

        #endregion

        #region FIELDS

        /// <summary>
        /// Warriors currently placed in slots; each has Drafted set while listed, and the list
        /// becomes the expedition's warriors on send.
        /// </summary>
        private List<WarriorController> _draftedWarriors = new List<WarriorController>();
        /// <summary>
        /// Slot elements kept in display order; CheckWarriorsElements re-sorts this list so each
        /// index equals the element's sibling index.
        /// </summary>
        private List<ExpeditionTableUiWarrior> _warriorsElements = new List<ExpeditionTableUiWarrior>();

        /// <summary>
        /// Cached results; GetWinningChance reads _powerPointsValue, so GetPowerStatistic must run
        /// before it.
        /// </summary>
        private float _powerPointsValue = default;
        private float _defencePointsValue = default;
        private float _winningChanceValue = default;

        private IGodsSceneManager _godsSceneManager = default;

        /// <summary>
        /// Number of slots built by UpdateWarriorsGroup, equal to the configured maximum
        /// ExpeditionWarriorsRange.y.
        /// </summary>
        private int _warriorsElementsCount = default;

        #endregion

        #region CORE METHODS

        internal override void Initialize(ILocalizationProjectManager p_localizationManager, IRaidsSceneManager p_raidsManager, TooltipController p_itemInfoTooltip, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            base.Initialize(p_localizationManager, p_raidsManager, p_itemInfoTooltip, p_sfxCollection);

            // Warrior Selection
            _warriorSelection.Initialize(p_raidsManager, p_sfxCollection);

            _godsSceneManager = p_raidsManager.Container.GetElement<IGodsSceneManager>(true);
        }

        internal override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Returns true when the selection panel was open and is now closed, so the caller knows
        /// this request was handled here; slot highlights are cleared with it.
        /// </summary>
        internal override bool TryCloseSubPanels()
        {
            if (_warriorSelection.gameObject.activeSelf)
            {
                _warriorSelection.Close();
                ResetSelections();

                return true;
            }

            return false;
        }

        internal override void Open()
        {
            base.Open();

            // The send listener exists only between Open and Close, so send clicks outside that
            // span do nothing.
            _mainButton.onClick.AddListener(SendButtonClickedHandler);
        }

        internal override void Close()
        {
            base.Close();

            _mainButton.onClick.RemoveListener(SendButtonClickedHandler);

            // Closing also releases every drafted warrior that is not on an expedition, so a
            // half-built draft is not carried over.
            _warriorSelection.Close();
            ClearDraftedWarriors();
        }

        internal override void UpdateValues(ExpeditionTablePawn p_pawn, bool p_isReadingRewardsFromChest)
        {
            base.UpdateValues(p_pawn, p_isReadingRewardsFromChest);

            // UpdateWarriorsGroup runs first because it empties the draft, so the statistics
            // computed next start from zero warriors.
            UpdateWarriorsGroup();
            UpdateStatistics();
            UpdateBonusesGroup();
            CheckRequirements();
        }

        private void UpdateStatistics()
        {
            // Power must be formatted before the winning chance, since GetWinningChance uses the
            // _powerPointsValue stored by this call.
            _powerStatistic.text = string.Format("{0:0.00}", GetPowerStatistic());
            _defenceStatistic.text = string.Format("{0:0.00}", GetDefenceStatistic());
            _winningChance.text = string.Format("{0}%", GetWinningChance());
            _favorPointsRequirement.text = _expeditionDefinition.AreFavorPointsRequired ? string.Format("{0} ({1})", _expeditionDefinition.FavorPointsAmount, _expeditionDefinition.God.Name) : "0";
        }

        private float GetPowerStatistic()
        {
            _powerPointsValue = 0;

            foreach (WarriorController warriorController in _draftedWarriors)
            {
                _powerPointsValue += warriorController.PowerPoints;
            }

            // Example: drafted warriors with 10 and 15 power, a Penalty of 1 and a modifier of 1.2
            // give (10 + 15) × 1.2 = 30.
            _powerPointsValue *= _raidsManager.WageController.Penalty * _raidsManager.GetPowerPointsModifier();

            return _powerPointsValue;
        }

        private float GetDefenceStatistic()
        {
            _defencePointsValue = 0;

            foreach (WarriorController warriorController in _draftedWarriors)
            {
                _defencePointsValue += warriorController.DefencePoints;
            }

            // Works the same way as power, but with the defence modifier.
            _defencePointsValue *= _raidsManager.WageController.Penalty * _raidsManager.GetDefencePointsModifier();

            return _defencePointsValue;
        }

        private float GetWinningChance()
        {
            // Example: 30 power against a definition that needs 40 gives 75; a LimitWinningChance
            // of 60 caps that at 60, and Floor turns 74.9 into 74.
            _winningChanceValue = Mathf.Floor(Mathf.Min(_expeditionDefinition.LimitWinningChance, ((_powerPointsValue / _expeditionDefinition.PowerPoints) * 100f)));

            return _winningChanceValue;
        }

        private void SendButtonClickedHandler()
        {
            // The sound plays before the check, so it is heard even when the send is refused.
            _sfxCollection.SendButtonSFX?.Post(_currentCamera.gameObject);

            // Besides answering, CheckRequirements updates which of the three buttons is shown.
            if (CheckRequirements() == false) { return; }

            // ToArray gives the parameters their own array, so later changes to _draftedWarriors
            // do not affect it.
            ExpeditionCreationParameters parameters = new ExpeditionCreationParameters()
            {
                Warriors = _draftedWarriors.ToArray()
            };

            // If the manager refuses to start the expedition, the draft is kept so the player can
            // adjust it.
            if (_raidsManager.StartExpedition(_expeditionDefinition, parameters) == false) { return; }

            // The list is cleared without resetting Drafted, so the sent warriors stay marked as
            // drafted.
            _draftedWarriors.Clear();
        }

        private void UpdateWarriorsGroup()
        {
            // Any open selection is closed and every draft is released before the old slots are
            // destroyed.
            _warriorSelection.Close();

            ResetSelections();
            ClearDraftedWarriors();

            RemoveChildrenFromGroup(_warriorsGroup);

            _warriorsElements.Clear();
            // One slot is built for each warrior the expedition may hold at most; a range of (2,
            // 5), for example, builds five slots.
            for (int i = 0; i < _raidsManager.Config.ExpeditionWarriorsRange.y; i++)
            {
                CreateWarriorElement();
            }
            _warriorsElementsCount = _raidsManager.Config.ExpeditionWarriorsRange.y;

            CheckWarriorsElements();
        }

        private void CreateWarriorElement()
        {
            GameObject element = Instantiate(_warriorPrefab, _warriorsGroup);

            ExpeditionTableUiWarrior uiController = element.GetComponent<ExpeditionTableUiWarrior>();
            ChangeWarriorElementToEmpty(uiController);

            // The lambda captures this element, so each slot passes itself to the handler when
            // clicked.
            uiController.Button.onClick.AddListener(() => WarriorClickedHandler(uiController));
            uiController.IsAvailable = true;

            _warriorsElements.Add(uiController);
        }

        /// <summary>
        /// OrderBy on a bool puts false first and keeps ties in order, so filled slots (IsAvailable
        /// false) move to the front and empty ones follow. The empty slots are then disabled or
        /// opened according to the configured range.
        /// </summary>
        private void CheckWarriorsElements()
        {
            // Order the elements by availability
            _warriorsElements = _warriorsElements.OrderBy(x => x.IsAvailable).ToList();

            // Apply the ordering to the UI elements
            for (int i = 0; i < _warriorsElements.Count; i++)
            {
                // Sibling index sets the layout order, so the visible order matches the sorted
                // list.
                _warriorsElements[i].transform.SetSiblingIndex(i);
            }

            // State UI elements based on requirements
            int availableWarriors = 0;
            // Example for range (2, 5) with one filled slot: slot 0 is counted, slot 1 stays
            // untouched because it is below the minimum, and slots 2 to 4 are disabled.
            for (int i = 0; i < _warriorsElementsCount; i++)
            {
                // If the element is an warrior
                if (_warriorsElements[i].WarriorController != null)
                {
                    ++availableWarriors;

                    continue;
                }

                // if the element is not within requirements, disable input
                if (i >= _raidsManager.Config.ExpeditionWarriorsRange.x)
                {
                    _warriorsElements[i].IsDisabled = true;
                    _warriorsElements[i].Button.interactable = false;
                    _warriorsElements[i].ShowDisabledFrame();
                }
            }

            // If the next element can be warrior, then is necessary to make it available
            if (availableWarriors < _raidsManager.Config.ExpeditionWarriorsRange.y)
            {
                // Once the minimum is reached, the first empty slot after the filled ones is
                // reopened. With two filled slots in range (2, 5), slot 2 opens while slots 3 and
                // 4 stay disabled, so extra slots become usable one at a time.
                if (availableWarriors >= _raidsManager.Config.ExpeditionWarriorsRange.x)
                {
                    _warriorsElements[availableWarriors].IsDisabled = false;
                    _warriorsElements[availableWarriors].Button.interactable = true;
                    _warriorsElements[availableWarriors].ShowEmptyFrame();
                }
            }

            CheckRequirements();
        }

        private void WarriorClickedHandler(ExpeditionTableUiWarrior p_uiController)
        {
            // Highlights from any earlier click are cleared before the new slot is handled.
            ResetSelections();

            // If is empty
            if (p_uiController.WarriorController == null)
            {
                _sfxCollection.OpenWarriorSelectionButtonSFX?.Post(_currentCamera.gameObject);

                p_uiController.ToggleWarrior(true);

                OpenWarriorSelection(p_uiController);
            }
            // If is not empty
            else
            {
                _sfxCollection.RemoveWarriorButtonSFX?.Post(_currentCamera.gameObject);

                // The order matters: RemoveDraftedWarrior reads the slot's WarriorController,
                // which ChangeWarriorElementToEmpty then sets to null.
                RemoveDraftedWarrior(p_uiController);
                ChangeWarriorElementToEmpty(p_uiController);
            }

            // Re-sorting runs after either branch, so a freed slot moves behind the filled ones.
            CheckWarriorsElements();
        }

        private void OpenWarriorSelection(ExpeditionTableUiWarrior p_uiController)
        {
            _warriorSelection.Close();

            // A handler is added to OnSelected on each call. It drafts the chosen warrior into the
            // slot that opened the panel, re-sorts the slots and closes the panel.
            _warriorSelection.OnSelected += p_controller =>
            {
                WarriorController woriorController = p_controller.WarriorController;
                // AddDraftedWarrior clears IsAvailable on the slot before CheckWarriorsElements
                // sorts, which places the slot among the filled ones.
                AddDraftedWarrior(p_controller, p_uiController);
                ChangeWarriorElementToNotEmpty(p_uiController, woriorController);

                CheckWarriorsElements();

                p_uiController.IsSelected = false;
                _warriorSelection.Close();
            };

            _warriorSelection.Open();
        }

        private void ResetSelections()
        {
            foreach (ExpeditionTableUiWarrior warrior in _warriorsElements)
            {
                warrior.ResetSelection();
            }
        }

        private void ChangeWarriorElementToEmpty(ExpeditionTableUiWarrior p_uiController)
        {
            p_uiController.WarriorController = null;
            p_uiController.ResetSelection();

            CheckRequirements();

            // Emptying a slot also closes the selection panel.
            _warriorSelection.Close();
        }

        private void ChangeWarriorElementToNotEmpty(ExpeditionTableUiWarrior p_uiController, WarriorController p_warriorController)
        {
            p_uiController.WarriorController = p_warriorController;
            p_uiController.UpdateValues(p_warriorController);

            CheckRequirements();
        }

        private void AddDraftedWarrior(ExpeditionTableUiWarrior p_warriorController, ExpeditionTableUiWarrior p_originWarriorController)
        {
            p_warriorController.WarriorController.Drafted = true;
            _draftedWarriors.Add(p_warriorController.WarriorController);

            // Clearing IsAvailable is what moves this slot to the front when CheckWarriorsElements
            // sorts.
            p_originWarriorController.IsAvailable = false;

            UpdateStatistics();
        }

        private void RemoveDraftedWarrior(ExpeditionTableUiWarrior p_warriorController)
        {
            p_warriorController.WarriorController.Drafted = false;
            _draftedWarriors.Remove(p_warriorController.WarriorController);

            p_warriorController.IsAvailable = true;

            UpdateStatistics();
        }

        private void ClearDraftedWarriors()
        {
            foreach (WarriorController warriorController in _draftedWarriors)
            {
                // Sent warriors stay drafted until their expedition frees them.
                if (!warriorController.IsOnExpedition)
                    warriorController.Drafted = false;
            }

            _draftedWarriors.Clear();
        }

        private void UpdateBonusesGroup()
        {
            RemoveChildrenFromGroup(_bonusesGroup);

            _noEffectBonusInfo.enabled = true;
        }

        #endregion

        #region RUNTIME METHODS

        private bool CheckFreeBoats()
        {
            // With at least one free boat this check passes without touching the buttons and
            // leaves them to CheckRequirements.
            if (_raidsManager.BoatsController.GetFreeBoatsCount() > 0) { return true; }

            // With no free boats only the lack-of-boats button is shown, whatever the warriors and
            // favor points are.
            _mainButton.gameObject.SetActive(false);
            _requirementsButton.SetActive(false);
            _lackOfBoatsButton.SetActive(true);

            return false;
        }

        /// <summary>
        /// Returns true only when a boat is free, the draft size is within range and the favor
        /// points are enough; the boat check takes precedence over the others.
        /// </summary>
        private bool CheckRequirements()
        {
            // Check boats
            if (CheckFreeBoats() == false) { return false; }

            // Check warriors requirements
            if (HasEnoughWarriors() == false || MeetsFavorPointsRequirements() == false)
            {
                _mainButton.gameObject.SetActive(false);
                _lackOfBoatsButton.SetActive(false);
                _requirementsButton.SetActive(true);

                return false;
            }

            // All requirements are met, enable send button
            _lackOfBoatsButton.SetActive(false);
            _requirementsButton.SetActive(false);
            _mainButton.gameObject.SetActive(true);

            return true;
        }

        private bool HasEnoughWarriors()
        {
            // Both bounds are inclusive: with range (2, 5), drafts of 1 or 6 warriors fail and
            // drafts of 2 to 5 pass.
            if (_draftedWarriors.Count < _raidsManager.Config.ExpeditionWarriorsRange.x) { return false; }
            if (_draftedWarriors.Count > _raidsManager.Config.ExpeditionWarriorsRange.y) { return false; }

            return true;
        }

        private bool MeetsFavorPointsRequirements()
        {
            if (_expeditionDefinition.AreFavorPointsRequired == false) { return true; }

            // Favor points exactly equal to the required amount are enough.
            return _godsSceneManager.GetFavorPoints(_expeditionDefinition.God) >= _expeditionDefinition.FavorPointsAmount;
        }

        #endregion
    }
}
