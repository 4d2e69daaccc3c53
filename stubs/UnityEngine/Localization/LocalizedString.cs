// Stand-in for the Unity Localization package's LocalizedString: a reference to an entry of a
// string table (table name + entry key), read through LocalizationSettings.StringDatabase.
using System;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization
{
    [Serializable]
    public class LocalizedString
    {
        [SerializeField] private string _table;
        [SerializeField] private string _entry;

        public LocalizedString()
        {
        }

        public LocalizedString(string p_table, string p_entry)
        {
            _table = p_table;
            _entry = p_entry;
        }

        public string GetLocalizedString() => LocalizationSettings.StringDatabase.GetLocalizedString(_table, _entry);
    }
}
