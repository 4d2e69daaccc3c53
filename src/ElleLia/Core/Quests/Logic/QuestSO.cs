using System.Collections.Generic;
using UnityEngine;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>
    /// A quest: its quest nodes and logic nodes in the order the quest goes through them.
    /// </summary>
    public class QuestSO : ScriptableObject
    {
        [SerializeField] private ScriptableObject[] _nodes = new ScriptableObject[0];

        public IReadOnlyList<ScriptableObject> Nodes => _nodes;
    }
}
