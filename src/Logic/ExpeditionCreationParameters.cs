/*
 * Holds the warriors chosen for an expedition and three multipliers, for power, defence and time,
 * each defaulting to 1.
 */
using ElleLia.VF.Construction.Data;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public class ExpeditionCreationParameters
    {
        public WarriorController[] Warriors;
        
        public float PowerPointsModifier = 1;
        public float DefencePointsModifier = 1;
        public float TimeModifier = 1;
    }
}
