/*
 * Runs the tab strip of the expedition table UI. The controller collects the tabs under the UI
 * element when it is built. Open wires each tab's button and opens the first tab without sound.
 * Each later click closes the previous tab's content, hides its selection image, shows the new tab
 * and raises OnTabChanged. Close undoes the wiring, so Open and Close must alternate; otherwise
 * each Open adds another set of listeners.
 */
using System;
using ElleLia.Core.UI.Data;
using ElleLia.Core.UI.Logic;
using UnityEngine;
using UnityEngine.UI;

namespace ElleLia.VF.Raids.Presentation
{
    [Serializable]
    public class ExpeditionTableUISFXCollection
    {
        public AK.Wwise.Event TabButtonSFX;
        public AK.Wwise.Event SendButtonSFX;
        public AK.Wwise.Event CancelButtonSFX;
        public AK.Wwise.Event SettlementButtonSFX;
        public AK.Wwise.Event TargetButtonSFX;
        public AK.Wwise.Event WarriorButtonSFX;
        public AK.Wwise.Event SlotButtonSFX;
        public AK.Wwise.Event EquipButtonSFX;
        public AK.Wwise.Event UnequipButtonSFX;
        public AK.Wwise.Event PromoteButtonSFX;
        public AK.Wwise.Event OpenWarriorSelectionButtonSFX;
        public AK.Wwise.Event SelectWarriorButtonSFX;
        public AK.Wwise.Event RemoveWarriorButtonSFX;
    }
    
    internal class ExpeditionTableUiTab : MonoBehaviour
    {
        [SerializeField] private Button _button;
        [SerializeField] private Image _selection;
        [SerializeField] private ExpeditionTableUiTabContent _content;

        public Button Button => _button;
        public Image Selection => _selection;
        public ExpeditionTableUiTabContent Content => _content;
    }

    internal class ExpeditionTableUiTabContent : MonoBehaviour
    {
        /// <summary>
        /// The flag is set before the GameObject is toggled, so OnOpened and OnClosed already see
        /// the new state.
        /// </summary>
        protected bool _isOpened = default;

        internal void Open()
        {
            _isOpened = true;
            gameObject.SetActive(true);
            OnOpened();
        }

        internal void Close()
        {
            _isOpened = false;
            gameObject.SetActive(false);
            OnClosed();
        }

        protected virtual void OnOpened() { }
        protected virtual void OnClosed() { }
    }

    internal class ExpeditionTableUiTabsController
    {
        private readonly UiElement _uiElement = default;
        private readonly ExpeditionTableUiTab[] _tabs = default;
        private ExpeditionTableUiTab _currentTab = default;
        private ExpeditionTableUISFXCollection _sfxCollection = default;
        private Camera _currentCamera = default;
        
        internal Action<ExpeditionTableUiTab> OnTabChanged = default;

        public ExpeditionTableUiTabsController(UiElement p_element, ExpeditionTableUISFXCollection p_sfxCollection)
        {
            _uiElement = p_element;
            _sfxCollection = p_sfxCollection;

            // The main camera is captured once here, and every later tab sound is posted on this
            // object.
            _currentCamera = Camera.main;
            // With no argument, GetComponentsInChildren skips inactive objects, so tabs that are
            // inactive at construction never join the strip.
            _tabs = _uiElement.Transform.GetComponentsInChildren<ExpeditionTableUiTab>();
        }

        public void Open()
        {
            foreach (ExpeditionTableUiTab tab in _tabs)
            {
                tab.Selection.gameObject.SetActive(false);
                // The foreach variable is a fresh variable on each pass, so each listener opens
                // its own tab.
                tab.Button.onClick.AddListener(() => TabClickedHandler(tab));
            }

            // The first tab opens silently; with no tabs, nothing is selected and OnTabChanged
            // does not fire.
            if (_tabs.Length > 0)
                TabClickedHandler(_tabs[0], false);
        }

        public void Close()
        {
            // The null check lets Close run safely when no tab was ever opened.
            _currentTab?.Content.Close();
            _currentTab = null;

            foreach (ExpeditionTableUiTab tab in _tabs)
                tab.Button.onClick.RemoveAllListeners();
        }

        private void TabClickedHandler(ExpeditionTableUiTab p_tab, bool p_playSFX = true)
        {
            // Clicking the tab that is already active does nothing: no sound, no reopen and no
            // event.
            if (p_tab == _currentTab) return;

            if (_currentTab != null)
            {
                _currentTab.Content.Close();
                _currentTab.Selection.gameObject.SetActive(false);
            }

            if (p_playSFX)
                _sfxCollection.TabButtonSFX?.Post(_currentCamera.gameObject);

            _currentTab = p_tab;
            _currentTab.Selection.gameObject.SetActive(true);
            _currentTab.Content.Open();
            
            OnTabChanged?.Invoke(_currentTab);
        }
    }
}
