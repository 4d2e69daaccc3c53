/*
 * Table pawn for a boat that also records its starting pose, its expedition and that expedition's
 * pawn.
 */
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public class ExpeditionTableBoatPawn : ExpeditionTablePawn
    {
        public Vector3 OriginPosition { get; internal set; }
        public Quaternion OriginRotation { get; internal set; }

        public ExpeditionController Expedition { get; internal set; }
        public ExpeditionTablePawn ExpeditionPawn { get; internal set; }
    }
}
