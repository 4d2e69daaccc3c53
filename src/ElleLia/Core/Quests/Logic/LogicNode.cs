using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>
    /// A quest graph node that does something once when the quest reaches it.
    /// </summary>
    public abstract class LogicNode : ScriptableObject
    {
        /// <summary>
        /// Called by the quest system with the player's container.
        /// </summary>
        public void Execute(IObjectContainer p_playerContainer)
        {
            OnExecute(p_playerContainer);
        }

        protected abstract void OnExecute(IObjectContainer p_playerContainer);
    }
}
