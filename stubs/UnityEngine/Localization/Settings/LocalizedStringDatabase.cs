// Stand-in for the Unity Localization package's LocalizedStringDatabase: looks entries up in the
// string tables that are loaded (one language here). A missing entry gives the package's
// "No translation found" text.
using System.Collections.Generic;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Settings
{
    public class LocalizedStringDatabase
    {
        private readonly List<StringTable> _tables = new List<StringTable>();

        /// <summary>
        /// Every StringTable adds itself when it is created or loaded.
        /// </summary>
        public void AddTable(StringTable p_table) => _tables.Add(p_table);

        public string GetLocalizedString(string p_table, string p_entry)
        {
            foreach (StringTable table in _tables)
            {
                if (table != null && table.TableName == p_table && table.TryGetValue(p_entry, out string value))
                    return value;
            }
            return $"No translation found for '{p_entry}' in {p_table}";
        }
    }
}
