using System;
using System.Collections.Generic;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlersSceneManager
    {
        IReadOnlyList<ISettlerAiManager> AliveSettlers { get; }

        /// <summary>
        /// Asked whether a settler serves as a warrior; a handler answering true makes it one.
        /// </summary>
        event Func<ISettlerAiManager, bool> OnIsSettlerWarrior;
    }
}
