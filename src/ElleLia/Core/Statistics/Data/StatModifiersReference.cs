using System;
using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.Core.Statistics.Data
{
    /// <summary>
    /// One change of a stat: a flat value added, and a percentage as a fraction (0.2 is +20%).
    /// </summary>
    [Serializable]
    public struct StatModifier
    {
        [SerializeField] private float _value;
        [SerializeField] private float _percentage;

        public float Value => _value;
        public float Percentage => _percentage;
    }

    /// <summary>
    /// The modifiers an item applies to one stat. A stat is modified as
    /// (stat + SumModifiersValue()) * SumModifiersPercentage().
    /// </summary>
    [Serializable]
    public class StatModifiersReference
    {
        [SerializeField] private UintID _statID;
        [SerializeField] private StatModifier[] _modifiers = new StatModifier[0];

        public UintID StatID => _statID;

        /// <summary>
        /// The flat values added together.
        /// </summary>
        public float SumModifiersValue()
        {
            float sum = 0f;
            foreach (StatModifier modifier in _modifiers)
                sum += modifier.Value;
            return sum;
        }

        /// <summary>
        /// The factor of the percentages: 1 plus their sum, so +20% and +10% give 1.3 and no
        /// percentage gives 1.
        /// </summary>
        public float SumModifiersPercentage()
        {
            float sum = 1f;
            foreach (StatModifier modifier in _modifiers)
                sum += modifier.Percentage;
            return sum;
        }

        /// <summary>
        /// What the modifiers give on their own (on a stat of 0): the flat sum times the
        /// percentage factor.
        /// </summary>
        public float SumModifiers()
        {
            return SumModifiersValue() * SumModifiersPercentage();
        }
    }
}
