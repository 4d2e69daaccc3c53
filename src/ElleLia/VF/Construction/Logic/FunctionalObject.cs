using UnityEngine;

namespace ElleLia.VF.Construction.Logic
{
    /// <summary>
    /// Marks a part of a construction (a table, a plate ...) that becomes usable once built; the
    /// construction reports it with the installer of its object container.
    /// </summary>
    public class FunctionalObject : MonoBehaviour
    {
    }
}
