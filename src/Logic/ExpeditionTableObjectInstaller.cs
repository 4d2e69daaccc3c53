/*
 * On install, builds an ExpeditionTableObjectManager from the container and the serialized table
 * data, and keeps no reference to it here.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Raids.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public class ExpeditionTableObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private ExpeditionTableObjectData _data;

        public override void Install()
        {
            _ = new ExpeditionTableObjectManager(Container, _data);
        }
    }
}
