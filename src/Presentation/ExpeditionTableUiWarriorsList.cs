/*
 * Builds the warrior picker. Initialize finds the rank categories below this object, maps each
 * rank to its category, and listens for their clicks. UpdateValues clears the selection and all
 * categories, then places each warrior that is neither drafted nor on an expedition into its
 * rank's category and rebuilds the layout. A click on a new entry collapses the previous one,
 * expands the new one and raises OnWarriorChanged, and every click plays a sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiWarriorsList : MonoBehaviour
    {
        [SerializeField]
        private GameObject _warriorPrefab = null;

        [SerializeField]
        private RectTransform _content = null;

        internal ExpeditionTableUiWarrior CurrentController => _currentController;

        internal RectTransform Content => _content;

        internal Action<ExpeditionTableUiWarrior> OnWarriorChanged;

        /// <summary>
        /// Filled once in Initialize. Add throws if two categories share a rank, and a warrior
        /// whose rank has no category makes the lookup in UpdateValues throw.
        /// </summary>
        private Dictionary<WarriorRankSO, ExpeditionTableUiWarriorsCategory> _rankToCategoryController = new();
        private ExpeditionTableUiWarriorsCategory[] _categoriesControllers;
        private ExpeditionTableUiWarrior _currentController;
        private ExpeditionTableUISFXCollection _sfxCollection;
        private Camera _currentCamera;

        internal void Initialize(ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _categoriesControllers = gameObject.GetComponentsInChildren<ExpeditionTableUiWarriorsCategory>();
            _sfxCollection = p_sfxCollection;
            _currentCamera = Camera.main;

            foreach (ExpeditionTableUiWarriorsCategory category in _categoriesControllers)
            {
                category.OnWarriorChanged += WarriorChangedHandler;
                _rankToCategoryController.Add(category.Rank, category);
            }
        }

        internal void Dispose()
        {
            foreach (ExpeditionTableUiWarriorsCategory category in _categoriesControllers)
            {
                category.OnWarriorChanged -= WarriorChangedHandler;
            }
        }

        internal void UpdateValues(IReadOnlyList<WarriorController> p_warriorsList)
        {
            // The selection is cleared because the entries it points to are about to be destroyed.
            ResetCurrentController();

            foreach (ExpeditionTableUiWarriorsCategory category in _categoriesControllers)
            {
                category.RemoveAllElements();
            }

            foreach (WarriorController warrior in p_warriorsList)
            {
                if (warrior.Drafted || warrior.IsOnExpedition)
                    continue;

                _rankToCategoryController[warrior.Rank].CreateElement(warrior, _warriorPrefab);
            }

            // Each category is rebuilt at once so its size fits the new entries, and then the
            // outer content is marked for its own rebuild.
            foreach (ExpeditionTableUiWarriorsCategory category in _categoriesControllers)
            {
                category.SizeFitter.SetLayoutVertical();
                LayoutRebuilder.ForceRebuildLayoutImmediate((RectTransform)category.transform);
            }

            LayoutRebuilder.MarkLayoutForRebuild(_content);
        }

        internal void ResetCurrentController()
        {
            _currentController = null;
        }

        private void WarriorChangedHandler(ExpeditionTableUiWarrior p_warriorUiController)
        {
            _sfxCollection.WarriorButtonSFX?.Post(_currentCamera.gameObject);

            // Clicking the current entry again only plays the sound; it is not toggled or
            // announced again.
            if (p_warriorUiController == _currentController)
                return;

            if (_currentController != null)
            {
                _currentController.ToggleFullWarrior(false);
            }

            _currentController = p_warriorUiController;
            _currentController.ToggleFullWarrior(true);

            OnWarriorChanged?.Invoke(_currentController);
        }
    }
}
