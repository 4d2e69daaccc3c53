using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Save.Logic;

namespace ElleLia.Core.Quests.Logic
{
    /// <summary>
    /// Runs the scene's quests with the player's container: the current quest node is
    /// initialized, reset and enabled, and once processed it is disabled and the quest moves on;
    /// a logic node is executed as the quest reaches it. Saved in the register the reference
    /// names: slot 0 each quest's step, slot 1 the runtime register of each current node that
    /// saves (SaveGuid not null), both by quest name. Quests are named by their asset name, the
    /// plainest stable key they have. Loading runs the logic nodes before the saved step again.
    /// </summary>
    public class QuestsSceneManager : SavedSceneManager
    {
        private readonly QuestSO[] _quests;
        private readonly Dictionary<QuestSO, int> _steps = new Dictionary<QuestSO, int>();

        private IObjectContainer _player;

        /// <summary>
        /// Raised when a quest has moved on to its next quest node, or past its last node.
        /// </summary>
        public event Action<QuestSO> OnQuestMovedOn;

        public QuestsSceneManager(ISceneContainer p_container, QuestSO[] p_quests, SaveContainerElementRefSO p_saveReference) : base(p_container, p_saveReference)
        {
            _quests = p_quests;
        }

        public override void InitializeElement()
        {
            _player = Container.Project.Player;
            foreach (QuestSO quest in _quests)
            {
                _steps[quest] = 0;
                StartNode(quest, null);
            }

            base.InitializeElement();
        }

        public override void DisposeElement()
        {
            base.DisposeElement();

            foreach (QuestSO quest in _quests)
            {
                StopNode(quest);
            }
        }

        /// <summary>
        /// The quest node the quest waits on, or null once the quest has gone past its last node.
        /// </summary>
        public QuestNode GetCurrentNode(QuestSO p_quest)
        {
            return _steps[p_quest] < p_quest.Nodes.Count ? p_quest.Nodes[_steps[p_quest]] as QuestNode : null;
        }

        /// <summary>
        /// Goes through the quest from its step: executes logic nodes and starts the first quest
        /// node not done at once, loading its progress from the register when one is given.
        /// </summary>
        private void StartNode(QuestSO p_quest, ILoadRegisterController p_register)
        {
            for (; _steps[p_quest] < p_quest.Nodes.Count; _steps[p_quest]++)
            {
                if (p_quest.Nodes[_steps[p_quest]] is LogicNode logicNode)
                {
                    logicNode.Execute(_player);
                    continue;
                }

                var node = (QuestNode)p_quest.Nodes[_steps[p_quest]];
                node.Initialize(_player);
                node.ResetNode();
                if (p_register != null)
                {
                    node.Load(p_register);
                }
                node.Enable(_player);
                if (!node.IsDone)
                {
                    node.OnProcessed += NodeProcessedHandler;
                    break;
                }

                node.Disable(_player);
            }

            OnQuestMovedOn?.Invoke(p_quest);
        }

        private void StopNode(QuestSO p_quest)
        {
            QuestNode node = GetCurrentNode(p_quest);
            if (node != null)
            {
                node.OnProcessed -= NodeProcessedHandler;
                node.Disable(_player);
            }
        }

        private void NodeProcessedHandler(QuestNode p_node)
        {
            QuestSO quest = _quests.First(x => GetCurrentNode(x) == p_node);
            StopNode(quest);
            _steps[quest]++;
            StartNode(quest, null);
        }

        protected override void Save(ISaveRegisterController p_register)
        {
            p_register.RemoveAllRuntimeElements();

            var nodeRegisters = new Dictionary<string, Guid>();
            foreach (QuestSO quest in _quests)
            {
                QuestNode node = GetCurrentNode(quest);
                if (node?.SaveGuid == null)
                {
                    continue;
                }

                Guid register = p_register.CreateRuntimeRegister(node.SaveGuid);
                p_register.SubscribeRuntimeRegisterSaveCallback(register, node.Save);
                nodeRegisters.Add(quest.name, register);
            }

            p_register.SetValue(0u, _quests.ToDictionary(x => x.name, x => _steps[x]));
            p_register.SetValue(1u, nodeRegisters);
        }

        protected override void Load(ILoadRegisterController p_register)
        {
            Dictionary<string, int> steps = p_register.GetValue<Dictionary<string, int>>(0u, true);
            Dictionary<string, Guid> nodeRegisters = p_register.GetValue<Dictionary<string, Guid>>(1u, true);
            foreach (QuestSO quest in _quests)
            {
                // A quest added since the save goes on from where it started.
                if (!steps.TryGetValue(quest.name, out int step))
                {
                    continue;
                }

                StopNode(quest);
                _steps[quest] = step;
                // What the logic nodes before the step did is not saved: they run again in the
                // loaded scene.
                foreach (LogicNode logicNode in quest.Nodes.Take(step).OfType<LogicNode>())
                {
                    logicNode.Execute(_player);
                }
                if (nodeRegisters.TryGetValue(quest.name, out Guid register))
                {
                    p_register.SubscribeRuntimeRegisterLoadCallback(register, x => StartNode(quest, x));
                }
                else
                {
                    StartNode(quest, null);
                }
            }
        }
    }
}
