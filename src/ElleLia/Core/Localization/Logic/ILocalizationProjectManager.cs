namespace ElleLia.Core.Localization.Logic
{
    public interface ILocalizationProjectManager
    {
        /// <summary>
        /// The text of the key in the string table for the current language.
        /// </summary>
        string GetLocalizedText(string p_table, string p_key);
    }
}
