using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The interaction plate of a building, in its own object container. An interaction with it
    /// is created only when every OnCanInteract handler allows it; it reaches the building
    /// through OnGetBuilding and ends at once (the building opens no panel of its own here).
    /// </summary>
    public class BuildingPlateObjectManager : LogicManager<IObjectContainer>, IBuildingPlateObjectManager, IInteractableObjectManager
    {
        private VF.Interaction.Logic.Interaction _interaction;

        public event Func<bool> OnCanInteract;
        public event Func<IBuildingChestable> OnGetBuilding;
#pragma warning disable CS0067
        public event Action OnInteractableUpdate;
#pragma warning restore CS0067

        /// <summary>
        /// The building the plate's last interaction reached.
        /// </summary>
        public IBuildingChestable Building { get; private set; }

        public string InteractableName => Container.GameObject.name;
        public bool CanBeSelected => true;

        /// <summary>
        /// The definition of the plate's prompt; null when the host gives none.
        /// </summary>
        public InteractionDefinitionSO InteractionDefinition { get; }

        public Transform DetectableTransform => Container.GameObject.transform;

        public BuildingPlateObjectManager(IObjectContainer p_container, InteractionDefinitionSO p_interactionDefinition = null) : base(p_container)
        {
            InteractionDefinition = p_interactionDefinition;
        }

        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out VF.Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;

            if (OnCanInteract != null)
            {
                foreach (Func<bool> handler in OnCanInteract.GetInvocationList())
                {
                    if (!handler())
                        return false;
                }
            }

            _interaction = new VF.Interaction.Logic.Interaction(p_instigator, this);
            p_interaction = _interaction;
            return true;
        }

        public void AssignToInteraction()
        {
            _interaction.OnStartInteraction += InteractionStartedHandler;
        }

        private void InteractionStartedHandler()
        {
            _interaction.OnStartInteraction -= InteractionStartedHandler;
            Building = OnGetBuilding?.Invoke();
            _interaction.FinishInteraction();
        }
    }
}
