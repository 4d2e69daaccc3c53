using System.Collections.Generic;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic.Aspects
{
    /// <summary>
    /// A settler's attribute points; each attribute's level follows from its points.
    /// </summary>
    public class SettlerAttributesAspect
    {
        private readonly Dictionary<SettlerAttributeSO, float> _points = new Dictionary<SettlerAttributeSO, float>();

        public void AddAttributePoint(SettlerAttributeSO p_attribute, float p_points)
        {
            _points.TryGetValue(p_attribute, out float points);
            _points[p_attribute] = points + p_points;
        }

        /// <summary>
        /// One level per whole PointsPerLevel of the attribute gathered; 0 without points.
        /// </summary>
        public int GetAttributeLevel(SettlerAttributeSO p_attribute)
        {
            _points.TryGetValue(p_attribute, out float points);

            return Mathf.FloorToInt(points / p_attribute.PointsPerLevel);
        }
    }
}
