using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Save.Data;
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Save.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settlers living in the scene. A settler joins when its SettlerAiManager is initialized
    /// and leaves when it is disposed; the settlers listed are the alive ones. Their attribute
    /// points are saved in the register the reference names (slot 0: the points by the settler's
    /// object guid) and loaded back into the settlers with those guids.
    /// </summary>
    public class SettlersSceneManager : SavedSceneManager, ISettlersSceneManager
    {
        private readonly List<ISettlerAiManager> _aliveSettlers = new List<ISettlerAiManager>();

        public IReadOnlyList<ISettlerAiManager> AliveSettlers => _aliveSettlers;

        // The raids module answers whether a settler is a warrior; nothing in the scene asks yet.
#pragma warning disable CS0067
        public event Func<ISettlerAiManager, bool> OnIsSettlerWarrior;
#pragma warning restore CS0067

        public SettlersSceneManager(ISceneContainer p_container, SaveContainerElementRefSO p_saveReference) : base(p_container, p_saveReference)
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

        protected override void Save(ISaveRegisterController p_register)
        {
            Dictionary<Guid, Dictionary<UintID, float>> attributes = new Dictionary<Guid, Dictionary<UintID, float>>();
            foreach (ISettlerAiManager settler in _aliveSettlers)
            {
                attributes[settler.Container.Guid] = settler.Attributes.Points;
            }

            p_register.SetValue(0u, attributes, true);
        }

        protected override void Load(ILoadRegisterController p_register)
        {
            Dictionary<Guid, Dictionary<UintID, float>> attributes = p_register.GetValue<Dictionary<Guid, Dictionary<UintID, float>>>(0u, true);
            foreach (ISettlerAiManager settler in _aliveSettlers)
            {
                if (attributes.TryGetValue(settler.Container.Guid, out Dictionary<UintID, float> points))
                {
                    settler.Attributes.Points = points;
                }
            }
        }
    }
}
