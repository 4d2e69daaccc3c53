using System;
using UnityEngine;

namespace ElleLia.VF.Interaction.Data
{
    /// <summary>
    /// The scene's interaction settings: the key bound to each input action, as the prompts show
    /// it.
    /// </summary>
    [CreateAssetMenu(menuName = "Configs/Interaction/Interaction Scene Config", fileName = "Interaction_Scene_Config")]
    public class InteractionSceneConfigSO : ScriptableObject
    {
        [SerializeField] private InputBinding[] _inputBindings;

        public InputBinding[] InputBindings => _inputBindings;
    }

    /// <summary>
    /// The key shown for one input action (InteractionDefinitionSO.Input).
    /// </summary>
    [Serializable]
    public class InputBinding
    {
        [SerializeField] private string _input;
        [SerializeField] private string _binding;

        public string Input => _input;
        public string Binding => _binding;
    }
}
