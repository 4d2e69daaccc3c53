using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settlers living in the scene. A settler joins when its SettlerAiManager is initialized
    /// and leaves when it is disposed; the settlers listed are the alive ones.
    /// </summary>
    public class SettlersSceneManager : LogicManager<ISceneContainer>, ISettlersSceneManager
    {
        private readonly List<ISettlerAiManager> _aliveSettlers = new List<ISettlerAiManager>();

        public IReadOnlyList<ISettlerAiManager> AliveSettlers => _aliveSettlers;

        public event Func<ISettlerAiManager, bool> OnIsSettlerWarrior;

        public SettlersSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// True when any OnIsSettlerWarrior handler answers true.
        /// </summary>
        public bool IsSettlerWarrior(ISettlerAiManager p_settler)
        {
            if (OnIsSettlerWarrior == null)
            {
                return false;
            }

            foreach (Func<ISettlerAiManager, bool> handler in OnIsSettlerWarrior.GetInvocationList())
            {
                if (handler(p_settler))
                {
                    return true;
                }
            }

            return false;
        }

        internal void AddSettler(ISettlerAiManager p_settler)
        {
            _aliveSettlers.Add(p_settler);
        }

        internal void RemoveSettler(ISettlerAiManager p_settler)
        {
            _aliveSettlers.Remove(p_settler);
        }
    }
}
