/*
 * Logic node that, when executed, sets the raids manager's EnabledHappinessModifier to the
 * serialized flag; it overwrites the value rather than flipping it.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Quests.Logic;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    [NodeGroup("Raids")]
    internal class ToggleRaidsHappinessModifierLogicNode : LogicNode
    {
        [SerializeField] private bool _enabled;

        protected override void OnExecute(IObjectContainer p_playerContainer)
        {
            var raids = p_playerContainer.Scene.GetElement<IRaidsSceneManager>();
            raids.EnabledHappinessModifier = _enabled;
        }

    }
}
