/*
 * Reads localized text through the localization package's string database, giving project code one
 * lookup by table name and key for the selected language.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine.Localization.Settings;

namespace ElleLia.Core.Localization.Logic
{
    /// <summary>
    /// Reads texts from the string tables of the localization package.
    /// </summary>
    public class LocalizationProjectManager : LogicManager<IProjectContainer>, ILocalizationProjectManager
    {
        public LocalizationProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }

        /// <summary>
        /// Keeps no state of its own: quest nodes reach this through the project after Initialize
        /// and get whatever the string database returns.
        /// </summary>
        public string GetLocalizedText(string p_table, string p_key)
        {
            return LocalizationSettings.StringDatabase.GetLocalizedString(p_table, p_key);
        }
    }
}
