/*
 * Drives one warrior slot of the expedition table. Each Show method turns on exactly one of five
 * frame images and turns off the other four. The public flags IsSelected, IsAvailable and
 * IsDisabled are set by callers and decide which frame a hover shows. Pointer enter and exit are
 * also passed on through two events. ToggleWarrior and ToggleFullWarrior set the selection look
 * for empty and filled slots.
 */
using ElleLia.VF.Raids.Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

namespace ElleLia.VF.Raids.Presentation
{
    public class ExpeditionTableUiWarrior : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        [SerializeField] private Image _disabledFrame = default;
        [SerializeField] private Image _emptyFrame = default;
        [SerializeField] private Image _emptyFrameSelected = default;
        [SerializeField] private Image _fullFrame = default;
        [SerializeField] private Image _fullFrameSelected = default;
        [SerializeField] private Image _icon = default;
        [SerializeField] private Button _button = default;

        public bool IsSelected = false;
        public bool IsAvailable = false;
        public bool IsDisabled = false;
        
        public event Action<ExpeditionTableUiWarrior> OnPointerEnterAction = default;
        public event Action OnPointerExitAction = default;

        public Image Icon => _icon;
        public Button Button => _button;
        /// <summary>
        /// A non-null controller marks the slot as filled, and ResetSelection then leaves its frame
        /// alone.
        /// </summary>
        public WarriorController WarriorController { get; set; }

        /// <summary>
        /// Only the selection flag is cleared; the frames on screen are left as they are.
        /// </summary>
        public void InitializeValues(WarriorController p_warriorController)
        {
            IsSelected = false;
        }
        
        /// <summary>
        /// Shows the plain full frame whatever IsSelected holds, and does not change that flag.
        /// </summary>
        public void UpdateValues(WarriorController p_warriorController)
        {
            ShowFullFrame();
        }

        public void ToggleWarrior(bool p_isSelected)
        {
            if (p_isSelected)
                ShowEmptySelectedFrame();
            else
                ShowEmptyFrame();

            IsSelected = p_isSelected;
         }

        public void ToggleFullWarrior(bool p_isSelected)
        {
            if (p_isSelected)
                ShowFullFrameSelected();
            else
                ShowFullFrame();

            IsSelected = p_isSelected;
        }

        /// <summary>
        /// The flag is always cleared. Only a slot with no warrior is redrawn, to the disabled or
        /// plain empty frame. A filled slot keeps its current frame, even a selected one.
        /// </summary>
        public void ResetSelection()
        {
            IsSelected = false;

            if (WarriorController != null)
                return;

            if (IsDisabled)
                ShowDisabledFrame();
            else
                ToggleWarrior(false);
        }

        public void ShowEmptyFrame()
        {
            _disabledFrame.gameObject.SetActive(false);
            _emptyFrame.gameObject.SetActive(true);
            _emptyFrameSelected.gameObject.SetActive(false);
            _fullFrame.gameObject.SetActive(false);
            _fullFrameSelected.gameObject.SetActive(false);
        }

        public void ShowEmptySelectedFrame()
        {
            _disabledFrame.gameObject.SetActive(false);
            _emptyFrame.gameObject.SetActive(false);
            _emptyFrameSelected.gameObject.SetActive(true);
            _fullFrame.gameObject.SetActive(false);
            _fullFrameSelected.gameObject.SetActive(false);
        }

        public void ShowFullFrame()
        {
            _disabledFrame.gameObject.SetActive(false);
            _emptyFrame.gameObject.SetActive(false);
            _emptyFrameSelected.gameObject.SetActive(false);
            _fullFrame.gameObject.SetActive(true);
            _fullFrameSelected.gameObject.SetActive(false);
        }

        public void ShowFullFrameSelected()
        {
            _disabledFrame.gameObject.SetActive(false);
            _emptyFrame.gameObject.SetActive(false);
            _emptyFrameSelected.gameObject.SetActive(false);
            _fullFrame.gameObject.SetActive(false);
            _fullFrameSelected.gameObject.SetActive(true);
        }

        public void ShowDisabledFrame()
        {
            _disabledFrame.gameObject.SetActive(true);
            _emptyFrame.gameObject.SetActive(false);
            _emptyFrameSelected.gameObject.SetActive(false);
            _fullFrame.gameObject.SetActive(false);
            _fullFrameSelected.gameObject.SetActive(false);
        }

        /// <summary>
        /// The event fires before the frame is chosen, so a handler that changes the flags affects
        /// this redraw. For example, with IsDisabled false, IsSelected false and IsAvailable false,
        /// the full selected frame appears. With IsAvailable true, the empty selected frame appears
        /// instead. A selected slot keeps its frame.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            OnPointerEnterAction?.Invoke(this);
            
            if (IsDisabled)
                ShowDisabledFrame();
            else if (!IsSelected)
            {
                if (!IsAvailable)
                    ShowFullFrameSelected();
                else
                    ShowEmptySelectedFrame();
            }
        }

        /// <summary>
        /// Mirrors OnPointerEnter, returning an unselected slot to its plain full or empty frame.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            OnPointerExitAction?.Invoke();
            
            if (IsDisabled)
                ShowDisabledFrame();
            else if (!IsSelected)
            {
                if (!IsAvailable)
                    ShowFullFrame();
                else
                    ShowEmptyFrame();
            }
        }
    }
}
