/*
 * Declares the expedition table interaction, which only passes the instigator and the interactable
 * object on to the base Interaction.
 */
using ElleLia.VF.Interaction.Logic;

namespace ElleLia.VF.Raids.Logic
{
    public class ExpeditionTableInteraction : Interaction.Logic.Interaction
    {
        public ExpeditionTableInteraction(IInteractionObjectManager p_instigator, IInteractableObjectManager p_interactable) : base(p_instigator, p_interactable)
        {
        }
    }
}
