/*
 * Holds a tooltip's transform and its named text fields as set in the inspector, and builds a
 * lookup from name to text the first time Texts is read; later reads return that same dictionary.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace ElleLia.Core.UI.Logic
{
    /// <summary>
    /// A tooltip's object and its texts by name.
    /// </summary>
    [Serializable]
    public class TooltipReferences
    {
        [SerializeField] private Transform _transform;
        [SerializeField] private TooltipText[] _texts;

        /// <summary>
        /// Cached after the first read, so later changes to _texts are not seen.
        /// </summary>
        private Dictionary<string, TMP_Text> _textsByName;

        public Transform Transform => _transform;

        /// <summary>
        /// Built from the serialized list on first use.
        /// </summary>
        public IReadOnlyDictionary<string, TMP_Text> Texts
        {
            get
            {
                if (_textsByName == null)
                {
                    _textsByName = new Dictionary<string, TMP_Text>();
                    // When two entries share a name, the last one wins, because the indexer
                    // overwrites.
                    foreach (TooltipText text in _texts) _textsByName[text.Name] = text.Text;
                }
                return _textsByName;
            }
        }
    }

    [Serializable]
    public class TooltipText
    {
        [SerializeField] private string _name;
        [SerializeField] private TMP_Text _text;

        public string Name => _name;
        public TMP_Text Text => _text;
    }
}
