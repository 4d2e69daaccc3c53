using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// The player's interactions: the one running now and the start of each new one, and the
    /// interactable the player's detection finds or loses.
    /// </summary>
    public interface IInteractionPlayerManager : ILogicManager<IObjectContainer>, IInteractionObjectManager
    {
        Interaction CurrentInteraction { get; }

        event Action<IInteractableObjectManager, RaycastHit> OnStartInteraction;
        event Action<IInteractableObjectManager, RaycastHit> OnDetect;
        event Action OnLoseDetection;
    }
}
