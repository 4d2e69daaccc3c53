using System;
using ElleLia.VF.Features.Interaction;
using ElleLia.VF.Interaction.Data;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// An object manager the player can interact with.
    /// </summary>
    public interface IInteractableObjectManager : IInteractable, IDetectable
    {
        string InteractableName { get; }
        bool CanBeSelected { get; }
        InteractionDefinitionSO InteractionDefinition { get; }

        event Action OnInteractableUpdate;

        /// <summary>
        /// Hooks the interactable to the interaction it created last.
        /// </summary>
        void AssignToInteraction();

        /// <summary>
        /// Returns false, with a null interaction, when no interaction can be created now.
        /// </summary>
        bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out Interaction p_interaction);
    }
}
