using System;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>
    /// Names the group a node is listed under in the quest graph editor.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class NodeGroupAttribute : Attribute
    {
        public string Group { get; }

        public NodeGroupAttribute(string p_group)
        {
            Group = p_group;
        }
    }
}
