/*
 * Drives the interaction prompt by passing the player's detection events to every subcontroller.
 * The constructor finds subcontroller types by reflection, builds and initializes one of each,
 * then subscribes to the player's interaction manager. A detection sets up all of them and a lost
 * detection disables all of them. Dispose must run to unsubscribe.
 */
using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.Interaction.Presentation
{
    /// <summary>
    /// The interaction prompt: creates every interaction subcontroller of the game, initializes
    /// each with the prompt's UI element of its InteractionUIPanelIndex, sets them up when the
    /// player's detection finds an interactable and disables them when it loses it.
    /// </summary>
    public class InteractionPromptController
    {
        private readonly List<IInteractionSubcontroller> _subcontrollers = new List<IInteractionSubcontroller>();
        private readonly IInteractionPlayerManager _playerManager;

        public InteractionPromptController(UiElement[] p_prompts, ISceneContainer p_container)
        {
            // Scans only the assembly that declares the interface, so subcontrollers in other
            // assemblies are not found.
            foreach (Type type in typeof(IInteractionSubcontroller).Assembly.GetTypes())
            {
                if (type.IsAbstract || !typeof(IInteractionSubcontroller).IsAssignableFrom(type))
                {
                    continue;
                }

                // The true argument allows a non-public parameterless constructor; a type without
                // one throws here.
                var subcontroller = (IInteractionSubcontroller)Activator.CreateInstance(type, true);
                // The panel index must fall within p_prompts, or the indexing throws.
                subcontroller.Initialize(p_prompts[subcontroller.InteractionUIPanelIndex], p_container);
                _subcontrollers.Add(subcontroller);
            }

            _playerManager = p_container.Project.Player.GetElement<IInteractionPlayerManager>();
            _playerManager.OnDetect += DetectHandler;
            _playerManager.OnLoseDetection += LoseDetectionHandler;
        }

        /// <summary>
        /// Removes both handlers added in the constructor; without it the player manager keeps
        /// calling this prompt.
        /// </summary>
        public void Dispose()
        {
            _playerManager.OnDetect -= DetectHandler;
            _playerManager.OnLoseDetection -= LoseDetectionHandler;
        }

        private void DetectHandler(IInteractableObjectManager p_interactable, RaycastHit p_hit)
        {
            foreach (IInteractionSubcontroller subcontroller in _subcontrollers)
            {
                subcontroller.Setup(p_interactable, p_hit);
            }
        }

        private void LoseDetectionHandler()
        {
            foreach (IInteractionSubcontroller subcontroller in _subcontrollers)
            {
                subcontroller.Disable();
            }
        }
    }
}
