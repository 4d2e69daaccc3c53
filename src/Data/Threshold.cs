/*
 * Declares the pawn and difficulty enums and the serializable rows of the raid threshold tables.
 * The scene config keeps these rows in arrays and looks them up by position or by threshold.
 */
using System;
using UnityEngine;

namespace ElleLia.VF.Raids.Data {
    public enum PawnType {
        Expedition,
        Settlement,
        Boat,
        Undefined
    }

    public enum ExpeditionDifficulty {
        VeryLow,
        Low,
        Medium,
        High,
        VeryHigh
    }

    [Serializable]
    public struct BoatSettlersThreshold {
        public int SettlersCount;
        public int MaxBoats;
    }

    [Serializable]
    public struct DifficultyThreshold {
        public ExpeditionDifficulty Difficulty;
        /// <summary>
        /// Keeps the inspector value at zero or above.
        /// </summary>
        [Min(0)]
        public int Threshold;
    }

    [Serializable]
    public struct WarriorLevelThreshold {
        public int Level;
        public float Experience;
    }
}
