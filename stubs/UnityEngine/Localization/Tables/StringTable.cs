// Stand-in for the Unity Localization package's StringTable: a named table of texts by key, an
// asset like the others (assets/*.json, fields "_tableName" and "_entries" [{"_key", "_value"}]).
using System;
using System.Collections.Generic;
using UnityEngine.Localization.Settings;

namespace UnityEngine.Localization.Tables
{
    public class StringTable : ScriptableObject
    {
        [SerializeField] private string _tableName;
        [SerializeField] private List<StringTableEntry> _entries = new List<StringTableEntry>();

        public string TableName
        {
            get => _tableName;
            set => _tableName = value;
        }

        public bool TryGetValue(string p_key, out string p_value)
        {
            StringTableEntry entry = _entries.Find(x => x.Key == p_key);
            p_value = entry?.Value;
            return entry != null;
        }

        private void OnEnable() => LocalizationSettings.StringDatabase.AddTable(this);
    }

    [Serializable]
    public class StringTableEntry
    {
        [SerializeField] private string _key;
        [SerializeField] private string _value;

        public StringTableEntry(string p_key, string p_value)
        {
            _key = p_key;
            _value = p_value;
        }

        public string Key => _key;

        public string Value => _value;
    }
}
