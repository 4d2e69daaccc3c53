using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic.Aspects
{
    /// <summary>
    /// A settler's attribute points; each attribute's level follows from its points.
    /// </summary>
    public class SettlerAttributesAspect
    {
        /// <summary>
        /// The points by attribute ElementID, as the settlers manager saves and loads them.
        /// </summary>
        internal Dictionary<UintID, float> Points { get; set; } = new Dictionary<UintID, float>();

        public void AddAttributePoint(SettlerAttributeSO p_attribute, float p_points)
        {
            Points.TryGetValue(p_attribute.ElementID, out float points);
            Points[p_attribute.ElementID] = points + p_points;
        }

        /// <summary>
        /// One level per whole PointsPerLevel of the attribute gathered; 0 without points.
        /// </summary>
        public int GetAttributeLevel(SettlerAttributeSO p_attribute)
        {
            Points.TryGetValue(p_attribute.ElementID, out float points);

            return Mathf.FloorToInt(points / p_attribute.PointsPerLevel);
        }
    }
}
