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

        // The raids module answers whether a settler is a warrior; nothing in the scene asks yet.
#pragma warning disable CS0067
        public event Func<ISettlerAiManager, bool> OnIsSettlerWarrior;
#pragma warning restore CS0067

        public SettlersSceneManager(ISceneContainer p_container) : base(p_container)
        {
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
