/*
 * Scene installer that creates a military building manager from the container and the serialized
 * config asset each time Install is called.
 */
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class MilitaryBuildingInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private MilitaryObjectConfigSO _config;

        public override void Install()
        {
            new MilitaryBuildingManager(Container, _config);
        }
    }
}
