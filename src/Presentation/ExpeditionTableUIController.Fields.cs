/*
 * State shared by the parts of the partial ExpeditionTableUIController: the readonly fields and
 * the get-only tooltip properties can be assigned only in a constructor, while the manager, HUD,
 * tab and table references stay writable by any member afterwards.
 */
using ElleLia.Core.Input.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Raids.Logic;
using ElleLia.VF.UI.Presentation;
using UnityEngine;

namespace ElleLia.VF.Raids.Presentation
{
    /// <summary>
    /// Fields of the expedition table panel controller.
    /// </summary>
    public partial class ExpeditionTableUIController
    {
        private readonly ExpeditionTableUISFXCollection _sfxCollection;
        private readonly Camera _currentCamera;
        private readonly IInputSceneManager _inputSceneManager;

        /// <summary>
        /// These start as null and keep that value until some member of the class assigns them.
        /// </summary>
        private IRaidsSceneManager _raidsManager;
        private IInteractionPlayerManager _playerInteractionManager;
        private HUDPanelController _hudController;

        private ExpeditionTableUiTabsController _tabsController;
        private ExpeditionTableUiExpeditionsTab _expeditionsContentController;
        private ExpeditionTableUiWarriorsTab _warriorsContentController;

        /// <summary>
        /// The table of the interaction that opened the panel.
        /// </summary>
        private ExpeditionTableObjectManager _expeditionTableManager;

        internal TooltipController ItemInfoTooltip { get; }
        internal TooltipController ItemsListTooltip { get; }
    }
}
