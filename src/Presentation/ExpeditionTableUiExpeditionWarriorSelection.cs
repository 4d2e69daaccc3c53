/*
 * Lists each warrior from the raids manager that is not drafted as a clickable element. While the
 * pointer is over an element, a details panel shows that warrior. A click plays a sound and
 * reports the element through OnSelected. Initialize must run before Open, because Open rebuilds
 * the list from the raids manager each time it is called. Close clears every OnSelected
 * subscriber, so a caller has to subscribe again for each new opening.
 */
using System;
using UnityEngine;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpeditionWarriorSelection : MonoBehaviour
    {
        #region FIELDS

        internal event Action<ExpeditionTableUiWarrior> OnSelected;

        [SerializeField] private GameObject _warriorPrefab;

        [SerializeField] private Transform _warriorsGroup;
        [SerializeField] private ExpeditionTableUiExpeditionWarriorSelectionInfo _warriorInfo;

        private IRaidsSceneManager _raidsManager;

        private ExpeditionTableUISFXCollection _sfxCollection;

        private Camera _currentCamera;

        #endregion FIELDS



        #region INIT

        internal void Initialize(IRaidsSceneManager p_raidsManager, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _raidsManager = p_raidsManager;
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;
        }

        internal void Open()
        {
            // The details panel is hidden first, so it never shows a warrior left over from an
            // earlier opening.
            HideInfo();
            RemoveAllElements();
            CreateElements();
            gameObject.SetActive(true);
        }

        internal void Close()
        {
            // Setting the event to null drops every subscriber, so a later click cannot reach a
            // listener from a previous opening.
            OnSelected = null;
            gameObject.SetActive(false);
        }

        private void RemoveAllElements()
        {
            for (int i = 0; i < _warriorsGroup.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed and the
                // loop visits every old element.
                Destroy(_warriorsGroup.GetChild(i).gameObject);
            }
        }

        private void CreateElements()
        {
            foreach (WarriorController controller in _raidsManager.Warriors)
            {
                // Drafted warriors are left out, so they cannot be picked again.
                if (controller.Drafted == true) { continue; }

                GameObject objectForActiveWarrior = Instantiate(_warriorPrefab, _warriorsGroup);
                ExpeditionTableUiWarrior uiController = objectForActiveWarrior.GetComponent<ExpeditionTableUiWarrior>();
                uiController.WarriorController = controller;
                uiController.InitializeValues(controller);
                // The lambda captures this iteration's uiController, so each button reports its
                // own element.
                uiController.Button.onClick.AddListener(() => ElementClickedHandler(uiController));
                uiController.IsAvailable = true;
                // The pointer hooks drive the details panel, showing it on enter and hiding it on
                // exit.
                uiController.OnPointerEnterAction += ShowInfo;
                uiController.OnPointerExitAction += HideInfo;
            }
        }

        #endregion INIT



        #region INTERACTIONS

        private void ElementClickedHandler(ExpeditionTableUiWarrior p_uiController)
        {
            // The sound is posted on the main camera captured in Initialize, and only when the
            // collection has a select sound.
            _sfxCollection.SelectWarriorButtonSFX?.Post(_currentCamera.gameObject);
            OnSelected?.Invoke(p_uiController);
        }

        private void ShowInfo(ExpeditionTableUiWarrior p_warrior)
        {
            _warriorInfo.gameObject.SetActive(true);
            _warriorInfo.UpdateValues(p_warrior.WarriorController);
        }

        private void HideInfo()
        {
            _warriorInfo.gameObject.SetActive(false);
        }
        #endregion INTERACTIONS
    }
}
