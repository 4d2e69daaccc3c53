using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Settlement.Logic.Aspects;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settler living in an object container. It joins the scene's settlers when initialized
    /// and leaves them when disposed. Talking to the settler is an interaction with it.
    /// </summary>
    public class SettlerAiManager : LogicManager<IObjectContainer>, ISettlerAiManager, ILogicManager<IObjectContainer>, IInteractableObjectManager
    {
        private VF.Interaction.Logic.Interaction _interaction;

        public SettlerBaseInfoAspect BaseInfo { get; }
        public SettlerAttributesAspect Attributes { get; } = new SettlerAttributesAspect();

        public event Func<bool> OnCanBeHired;

        #region IInteractableObjectManager
        public string InteractableName => BaseInfo.Name;

        /// <summary>
        /// A settler talks with one instigator at a time.
        /// </summary>
        public bool CanBeSelected => _interaction == null;

        /// <summary>
        /// The definition of the talk prompt; null when the host gives none.
        /// </summary>
        public InteractionDefinitionSO InteractionDefinition { get; }

        public event Action OnInteractableUpdate;
        #endregion

        public Transform DetectableTransform => Container.GameObject.transform;

        public SettlerAiManager(IObjectContainer p_container, string p_name, InteractionDefinitionSO p_interactionDefinition = null) : base(p_container)
        {
            BaseInfo = new SettlerBaseInfoAspect(p_name);
            InteractionDefinition = p_interactionDefinition;
        }

        public void InitializeElement()
        {
            Container.Scene.GetElement<SettlersSceneManager>(true).AddSettler(this);
        }

        public void DisposeElement()
        {
            Container.Scene.GetElement<SettlersSceneManager>(true).RemoveSettler(this);
        }

        public bool CanBeHired()
        {
            if (OnCanBeHired == null)
            {
                return true;
            }

            foreach (Func<bool> handler in OnCanBeHired.GetInvocationList())
            {
                if (!handler())
                {
                    return false;
                }
            }

            return true;
        }

        #region IInteractableObjectManager
        public bool TryCreateInteraction(IInteractionObjectManager p_instigator, RaycastHit p_hitData, out VF.Interaction.Logic.Interaction p_interaction)
        {
            p_interaction = null;

            if (!CanBeSelected)
            {
                return false;
            }

            _interaction = new VF.Interaction.Logic.Interaction(p_instigator, this);
            p_interaction = _interaction;

            return true;
        }

        /// <summary>
        /// The talk ends when the interaction is finished (Interaction.FinishInteraction, called
        /// when the conversation is over); the settler can then be talked to again.
        /// </summary>
        public void AssignToInteraction()
        {
            _interaction.OnFinishInteraction += InteractionFinishedHandler;

            OnInteractableUpdate?.Invoke();
        }

        private void InteractionFinishedHandler()
        {
            _interaction.OnFinishInteraction -= InteractionFinishedHandler;
            _interaction = null;

            OnInteractableUpdate?.Invoke();
        }
        #endregion
    }
}
