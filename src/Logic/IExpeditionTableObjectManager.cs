/*
 * Declares a manager for an object container that also handles interactable objects and reports
 * whether an interaction is currently in progress.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory;
using ElleLia.VF.Items.Inventory.Equipment;
using ElleLia.VF.Raids.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public interface IExpeditionTableObjectManager : ILogicManager<IObjectContainer>, IInteractableObjectManager
    {
        bool IsOnInteraction { get; }
    }
}
