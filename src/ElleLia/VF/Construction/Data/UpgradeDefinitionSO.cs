using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Construction.Data
{
    /// <summary>
    /// Base of the upgrades a construction can build; subclasses carry the upgrade's effect.
    /// </summary>
    public abstract class UpgradeDefinitionSO : DatabaseElementSO
    {
    }
}
