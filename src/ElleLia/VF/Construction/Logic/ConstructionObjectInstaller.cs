using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>
    /// Gives a building its construction of the blueprint.
    /// </summary>
    public class ConstructionObjectInstaller : ObjectContainerInstaller
    {
        [SerializeField]
        private ConstructionBlueprintSO _blueprint;

        public override void Install()
        {
            new ConstructionObjectManager(Container, _blueprint);
        }
    }
}
