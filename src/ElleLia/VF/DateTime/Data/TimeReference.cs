using System;
using UnityEngine;

namespace ElleLia.VF.DateTime.Data
{
    /// <summary>
    /// A span of game time set in the inspector as days, hours and minutes.
    /// </summary>
    [Serializable]
    public class TimeReference
    {
        [SerializeField] private int _days;
        [SerializeField] private int _hours;
        [SerializeField] private int _minutes;

        public int Days => _days;
        public int Hours => _hours;
        public int Minutes => _minutes;

        /// <summary>
        /// The whole span in game minutes, a day being 24 hours of 60 minutes.
        /// </summary>
        public ulong TotalMinutes => (ulong)(((_days * 24L) + _hours) * 60L + _minutes);
    }
}
