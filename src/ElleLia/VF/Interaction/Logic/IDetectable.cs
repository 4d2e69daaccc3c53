using UnityEngine;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// Something the player's detection can find in the world.
    /// </summary>
    public interface IDetectable
    {
        Transform DetectableTransform { get; }
    }
}
