/*
 * One-shot logic node that applies the boat artifact's effects. If the player holds a stack of
 * _artifactScheme, the item's Bounded flag is cleared and the stack is removed from the inventory.
 * Then, whether or not the stack was found, the raids manager gets _boatsAmount extra boats, three
 * modifier callbacks and an unlocked sector. The callbacks return the serialized values unchanged;
 * how the manager applies them is up to the manager.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using ElleLia.VF.Items.Data;
using ElleLia.VF.Items.Inventory.Logic;
using ElleLia.VF.Raids.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    [NodeGroup("Raids")]
    internal class SkidbladnirEffectsLogicNode : LogicNode
    {
        [SerializeField] private ItemSchemeSO _artifactScheme;
        [SerializeField] private ExpeditionSectorSO _sectorToUnlock;
        /// <summary>
        /// Number of boats passed to the boats controller on execute.
        /// </summary>
        [SerializeField] private int _boatsAmount = 1;

        [SerializeField] private float _powerPointsModifier = 0.2f;
        [SerializeField] private float _defencePointsModifier = 0.2f;
        [SerializeField] private float _expeditionTimeModifier = 0.2f;

        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            var inventory = p_playerContainer.GetElement<IInventoryObjectManager>();
            var artifact = inventory.GetStack(_artifactScheme);

            if(artifact != null)
            {
                // Bounded is cleared on the item before its stack is removed.
                artifact.Item.Bounded = false;
                inventory.Remove(artifact);
            }
         

            var raids = p_playerContainer.Scene.GetElement<IRaidsSceneManager>();
            raids.BoatsController.AddBoats(_boatsAmount);
            // These subscriptions are never removed here, so the modifiers stay in effect for as
            // long as the manager keeps its event handlers.
            raids.OnGetDefencePointsModifier += GetDefencePointsModifier;
            raids.OnGetPowerPointsModifier += GetPowerPointsModifier;
            raids.OnGetExpeditionTimeModifier += GetExpeditionTimeModifier;

            // _sectorToUnlock must match a sector known to the manager, since the result is used
            // without a check.
            raids.GetSectorController(_sectorToUnlock).Unlock();
        }

        private float GetDefencePointsModifier()
        {
            return _defencePointsModifier;
        }

        private float GetPowerPointsModifier()
        {
            return _powerPointsModifier;
        }

        private float GetExpeditionTimeModifier()
        {
            return _expeditionTimeModifier;
        }

    }
}
