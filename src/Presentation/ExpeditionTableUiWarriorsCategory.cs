/*
 * Holds the warriors of one rank: the list controller clears it and then creates one entry per
 * warrior, and each entry's button click is passed up through OnWarriorChanged. The Inspector-set
 * rank is the key the list uses to route warriors here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using TMPro;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiWarriorsCategory : MonoBehaviour
    {
        [SerializeField]
        private WarriorRankSO _rank = null;
        [SerializeField]
        private Image _icon = null;
        [SerializeField]
        private TextMeshProUGUI _name = null;
        [SerializeField]
        private Transform _content = null;
        [SerializeField]
        private ContentSizeFitter _sizeFitter = null;

        internal List<ExpeditionTableUiWarrior> _elements = new(8);

        internal WarriorRankSO Rank => _rank;
        internal ContentSizeFitter SizeFitter => _sizeFitter;

        internal Action<ExpeditionTableUiWarrior> OnWarriorChanged;

        internal void RemoveAllElements()
        {
            _elements.Clear();

            // Destroy is deferred until the end of the frame, so childCount stays the same while
            // the loop walks the children by index.
            for (int i = 0; i < _content.childCount; i++)
            {
                Destroy(_content.GetChild(i).gameObject);
            }
        }

        internal void CreateElement(WarriorController p_warriorController, GameObject p_warriorPrefab)
        {
            GameObject result = Instantiate(p_warriorPrefab, _content);
            ExpeditionTableUiWarrior uiController = result.GetComponent<ExpeditionTableUiWarrior>();
            uiController.WarriorController = p_warriorController;
            uiController.UpdateValues(p_warriorController);
            // The listener captures this entry so the click reports which warrior was chosen.
            uiController.Button.onClick.AddListener(() => WarriorClickedHandler(uiController));
            uiController.IsAvailable = false;
        }

        private void WarriorClickedHandler(ExpeditionTableUiWarrior p_warriorUiController)
        {
            OnWarriorChanged?.Invoke(p_warriorUiController);
        }
    }
}
