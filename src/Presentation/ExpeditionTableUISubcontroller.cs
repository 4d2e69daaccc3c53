/*
 * Fills the interaction prompt panel for expedition table objects. Initialize looks up the
 * interaction definition by a fixed ID, gets the interaction scene manager, and finds three text
 * fields on the UI element by name. Setup then writes the object's name, the input binding and the
 * action text for each target. Initialize must run first, because Setup reads every field it sets.
 */
using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.UI.Data;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Interaction.Presentation;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Raids.Logic;
using TMPro;
using UnityEngine;
using Zenject;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUISubcontroller : IInteractionSubcontroller
    {
        private IInteractionSceneManager _interactionSceneManager = default;
        private InteractionDefinitionSO _interactionDefinition = default;
        
        private TextMeshProUGUI _labelText = default;
        private TextMeshProUGUI _inputText = default;
        private TextMeshProUGUI _actionText = default;

        public uint InteractionUIPanelIndex => 0u;
        public uint InteractionDefinitionID => 458778u;

        public void Initialize(UiElement p_uiElement, ISceneContainer p_container)
        {
            InteractionsDatabaseSO interactionDatabase = p_container.Project.Databases.GetElement<InteractionsDatabaseSO>(true);
            _interactionDefinition = interactionDatabase.GetElementByID(InteractionDefinitionID, true);
            _interactionSceneManager = p_container.GetElement<IInteractionSceneManager>(true);
            _labelText = p_uiElement.GetReference<TextMeshProUGUI>("Object Name");
            _inputText = p_uiElement.GetReference<TextMeshProUGUI>("Input Text");
            _actionText = p_uiElement.GetReference<TextMeshProUGUI>("Action Text");
        }

        public void Setup(IInteractableObjectManager p_interactable, RaycastHit p_raycastHit)
        {
            // For any other kind of interactable, the texts keep whatever the previous Setup call
            // wrote into them.
            if (!(p_interactable is IExpeditionTableObjectManager)) return;
            
            _labelText.text = p_interactable.InteractableName;
            // The binding string comes from the scene manager, so the prompt shows the input as it
            // is currently bound rather than a fixed label.
            _inputText.text = _interactionSceneManager.GetInputBindingString(_interactionDefinition.Input);
            _actionText.text = _interactionDefinition.GetInteractionText(0);
        }

        /// <summary>
        /// Nothing is reset here, so the texts persist until the next matching Setup.
        /// </summary>
        public void Disable() { }
    }
}
