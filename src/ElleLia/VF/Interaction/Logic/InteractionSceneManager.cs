using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Interaction.Data;

namespace ElleLia.VF.Interaction.Logic
{
    /// <summary>
    /// The scene's interaction services. The callers show no input system, so the binding of an
    /// input action is the plainest one: a fixed binding table in the scene's config.
    /// </summary>
    public class InteractionSceneManager : LogicManager<ISceneContainer>, IInteractionSceneManager
    {
        private readonly InteractionSceneConfigSO _config;

        public InteractionSceneManager(ISceneContainer p_container, InteractionSceneConfigSO p_config) : base(p_container)
        {
            _config = p_config;
        }

        public void InitializeElement()
        {
        }

        public void DisposeElement()
        {
        }

        /// <summary>
        /// The key bound to the input action in the config; an action the table does not bind is
        /// shown by its name.
        /// </summary>
        public string GetInputBindingString(string p_input)
        {
            foreach (InputBinding binding in _config.InputBindings)
            {
                if (binding.Input == p_input)
                    return binding.Binding;
            }

            return p_input;
        }
    }
}
