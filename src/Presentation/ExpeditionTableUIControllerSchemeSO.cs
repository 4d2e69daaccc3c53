/*
 * Asset that creates the expedition table's panel controller and hands the SFX collection set in
 * the Inspector to each controller it builds.
 */
using ElleLia.Core.UI.Logic;
using UnityEngine;

namespace ElleLia.VF.Raids.Presentation
{
    [CreateAssetMenu(menuName = "UI/Gameplay/Raids/Expedition Table Controller Scheme", fileName = "ExpeditionTable_Controller_Scheme")]
    public class ExpeditionTableUIControllerSchemeSO : PanelControllerSchemeSO
    {
        #region INSPECTOR

        [SerializeField] private ExpeditionTableUISFXCollection _sfxCollection = default;

        #endregion

        #region CORE METHODS

        public override PanelController CreatePanelController(ref PanelControllerBaseData p_baseData)
        {
            // A new controller is built on every call, and the base data is passed on by reference
            // just as the constructor expects it.
            return new ExpeditionTableUIController(ref p_baseData, _sfxCollection);
        }

        #endregion
    }
}
