using System;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// One interaction between an instigator (e.g. the player) and an interactable object. The
    /// interactable creates it, whoever runs it starts it, and the interactable finishes it.
    /// </summary>
    public class Interaction
    {
        public IInteractableObjectManager Interactable { get; }

        public event Action OnStartInteraction;
        /// <summary>
        /// Lets the instigator know that the interactable ended the interaction.
        /// </summary>
        public event Action OnFinishInteraction;

        public Interaction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable)
        {
            Interactable = p_interactable;
        }

        /// <summary>
        /// Called by the instigator once the interactable was assigned to the interaction.
        /// </summary>
        public void StartInteraction()
        {
            OnStartInteraction?.Invoke();
        }

        public void FinishInteraction()
        {
            OnFinishInteraction?.Invoke();
        }
    }
}
