using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// The player's interactions, on the player's container. StartInteraction is the host's entry
    /// point (in the game the player's detection calls it on the input of the interactable's
    /// definition), and so are Detect and LoseDetection (the engine's raycast finding an
    /// interactable in front of the player, and losing it).
    /// </summary>
    public class InteractionPlayerManager : LogicManager<IObjectContainer>, IInteractionPlayerManager
    {
        public Interaction CurrentInteraction { get; private set; }

        public event Action<IInteractableObjectManager, RaycastHit> OnStartInteraction;
        public event Action<IInteractableObjectManager, RaycastHit> OnDetect;
        public event Action OnLoseDetection;

        public InteractionPlayerManager(IObjectContainer p_container) : base(p_container)
        {
        }

        public void InitializeElement()
        {
        }

        public void DisposeElement()
        {
            if (CurrentInteraction != null)
                CurrentInteraction.OnFinishInteraction -= FinishInteractionHandler;
            CurrentInteraction = null;
        }

        /// <summary>
        /// Asks the interactable for an interaction; when it gives one, that becomes the current
        /// interaction, the interactable is assigned to it, the interaction is started and
        /// OnStartInteraction is raised. Returns false when the interactable refused, or while the
        /// player is still in an interaction (the player is held by it until it finishes, as the
        /// table panel's Close implies). The current interaction is cleared when the interactable
        /// finishes it.
        /// </summary>
        public bool StartInteraction(IInteractableObjectManager p_interactable, RaycastHit p_hit)
        {
            if (CurrentInteraction != null)
                return false;
            if (!p_interactable.TryCreateInteraction(this, p_hit, out Interaction interaction))
                return false;

            CurrentInteraction = interaction;
            interaction.OnFinishInteraction += FinishInteractionHandler;

            p_interactable.AssignToInteraction();
            interaction.StartInteraction();

            OnStartInteraction?.Invoke(p_interactable, p_hit);
            return true;
        }

        public void Detect(IInteractableObjectManager p_interactable, RaycastHit p_hit)
        {
            OnDetect?.Invoke(p_interactable, p_hit);
        }

        public void LoseDetection()
        {
            OnLoseDetection?.Invoke();
        }

        private void FinishInteractionHandler()
        {
            CurrentInteraction.OnFinishInteraction -= FinishInteractionHandler;
            CurrentInteraction = null;
        }
    }
}
