using System;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.Core.Identification.Logic
{
    /// <summary>
    /// Finds the scene's object containers by their guid; object containers register here when
    /// they are created and unregister when they go away.
    /// </summary>
    public class GuidSceneManager : LogicManager<ISceneContainer>
    {
        private readonly Dictionary<Guid, IObjectContainer> _containers = new Dictionary<Guid, IObjectContainer>();

        public GuidSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// A container registered later under the same guid replaces the earlier one.
        /// </summary>
        public void Register(IObjectContainer p_container)
        {
            _containers[p_container.Guid] = p_container;
        }

        public void Unregister(IObjectContainer p_container)
        {
            _containers.Remove(p_container.Guid);
        }

        /// <summary>
        /// The container registered under the guid, or null.
        /// </summary>
        public IObjectContainer ResolveGuid(Guid p_guid)
        {
            return _containers.GetValueOrDefault(p_guid);
        }
    }
}
