using ElleLia.Core.Architecture.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Gods.Data
{
    [CreateAssetMenu(menuName = "Definitions/Gods/God Definition", fileName = "God_Definition")]
    public class GodDefinitionSO : DatabaseElementSO
    {
        [SerializeField] private LocalizedString _name = null;

        /// <summary>
        /// Looked up for the current locale on each read.
        /// </summary>
        public string Name => _name.GetLocalizedString();
    }
}
