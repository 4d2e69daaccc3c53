/*
 * A construction's state: under construction until finished, then built.
 */
namespace ElleLia.VF.Construction.Logic
{
    public enum ConstructionState
    {
        UNDER_CONSTRUCTION,
        BUILDED,
    }
}
