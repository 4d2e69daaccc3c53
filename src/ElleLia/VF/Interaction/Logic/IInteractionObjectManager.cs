namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// The instigator of interactions (e.g. the player's interaction manager).
    /// </summary>
    public interface IInteractionObjectManager
    {
    }
}
