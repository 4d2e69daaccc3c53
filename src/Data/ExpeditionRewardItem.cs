/*
 * Describes one possible reward entry: an item scheme plus either a fixed amount or a range whose
 * random amount is shaped by a probability curve. Reading Amount rerolls a non-constant amount on
 * every access, so callers read it once per stack. Equality and hashing use only the scheme.
 * IsMatch lets a search string find the entry by several forms of the scheme's name or ID.
 */
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Items.Data;
using Sirenix.OdinInspector;
using UnityEngine;

namespace ElleLia.VF.Raids.Data {
    [System.Serializable]
    public class ExpeditionRewardItem : ISearchFilterable {
        [SerializeField]
        private ItemSchemeSO _itemScheme;
        [SerializeField]
        private Vector2Int _range;
        [SerializeField, Tooltip("Chance for the items in range. X should be between 0 and 1!")]
        private AnimationCurve _probabilityCurve;
        [SerializeField]
        private int _amount;

        [SerializeField, HideInInspector]
        private bool _isConstAmount;

        public string ProbabilityInfo {
            get {
                // With fewer than two curve keys or no scheme there is no first-to-last range to
                // show, so a dash is returned.
                if (_probabilityCurve == null || _probabilityCurve.keys is null || _probabilityCurve.keys.Length <= 1 || ItemScheme == null)
                    return "-";

                string l_result = "Evaluated Chances: {0}% -> {1}%";

                return string.Format(l_result, _probabilityCurve.keys[0].value * 100, _probabilityCurve.keys[^1].value * 100);
            }
        }
        public ItemSchemeSO ItemScheme => _itemScheme;

        public int MinAmount => _range.x;
        public int MaxAmount => _range.y;
        public int Amount => _isConstAmount ? _amount : GetRandomAmount();
        public bool IsConstAmount => _isConstAmount;

        public ExpeditionRewardItem(ItemSchemeSO p_scheme) {
            _isConstAmount = false;
            _itemScheme = p_scheme;
        }

        /// <summary>
        /// The curve gets its own copy so that edits do not reach the source item.
        /// </summary>
        public ExpeditionRewardItem(ExpeditionRewardItem p_item) {
            _itemScheme = p_item._itemScheme;
            _range = p_item._range;
            _amount = p_item._amount;
            _isConstAmount = p_item._isConstAmount;

            _probabilityCurve = new AnimationCurve();
            _probabilityCurve.CopyFrom(p_item._probabilityCurve);
        }

        /// <summary>
        /// Starts at the range minimum and runs one trial per step up to the maximum. Each trial
        /// adds one when a uniform roll is at or below the curve sampled at evenly spaced positions
        /// from 0 to 1. For range (2, 5) the step is 1/2, positions 0, 0.5 and 1 are sampled, and
        /// the result lies between 2 and 5.
        /// </summary>
        private int GetRandomAmount() {
            if (_range.x == _range.y)
                return _range.x;

            int l_result = _range.x;

            float l_samplePos = 0f;
            // When the maximum is one above the minimum the divisor is zero and the step is
            // infinite, but only position 0 is sampled then. A maximum below the minimum runs no
            // trials and returns the minimum.
            float l_lerp = 1f / (_range.y - _range.x - 1);

            for (int l_i = _range.x; l_i < _range.y; l_i++) {
                float l_randomValue = UnityEngine.Random.Range(0f, 1f);
                float l_probabilityValue = _probabilityCurve.Evaluate(l_samplePos);

                if (l_randomValue <= l_probabilityValue) {
                    l_result++;
                }

                l_samplePos += l_lerp;
            }

            return l_result;
        }

        /// <summary>
        /// Two entries with the same scheme are equal whatever their amounts, which is what
        /// Contains and hash-based collections see.
        /// </summary>
        public override bool Equals(object obj) {
            return obj is ExpeditionRewardItem item &&
                   item._itemScheme == this._itemScheme;
        }

        public override int GetHashCode() {
            return System.HashCode.Combine(_itemScheme);
        }

        public bool IsMatch(string p_searchString) {
            if (_itemScheme == null)
                return false;

            string searchString = p_searchString.ToLower();

            // The match is exact and ignores case, not a substring search.
            return searchString == _itemScheme.ElementName.ToLower() ||
            searchString == _itemScheme.ElementID.ToHex().ToLower() ||
            searchString == _itemScheme.ElementID.Value.ToString().ToLower() ||
            searchString == _itemScheme.Data.Name?.ToLower() ||
            searchString == _itemScheme.name.ToLower();
        }

        private string Editor_FoldoutName { get => ""; }

        private System.Collections.IEnumerable GetItemsDropdown() => null;
    }
}
