using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// The scene's interaction services for the interaction prompts.
    /// </summary>
    public interface IInteractionSceneManager : ILogicManager<ISceneContainer>
    {
        /// <summary>
        /// The binding shown to the player for the named input (see InteractionDefinitionSO.Input).
        /// </summary>
        string GetInputBindingString(string p_input);
    }
}
