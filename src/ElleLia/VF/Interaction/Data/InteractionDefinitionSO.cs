using ElleLia.Core.Architecture.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Interaction.Data
{
    /// <summary>
    /// One kind of interaction: the input that triggers it and the action texts of its prompt.
    /// </summary>
    [CreateAssetMenu(menuName = "Definitions/Interaction/Interaction Definition", fileName = "Interaction_Definition")]
    public class InteractionDefinitionSO : DatabaseElementSO
    {
        /// <summary>
        /// Name of the input action that triggers the interaction.
        /// </summary>
        [SerializeField] private string _input;
        [SerializeField] private LocalizedString[] _interactionTexts;

        public string Input => _input;

        public string GetInteractionText(int p_index)
        {
            return _interactionTexts[p_index].GetLocalizedString();
        }
    }
}
