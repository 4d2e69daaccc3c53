/*
 * Scene component for one pawn on the expedition table. Clicking it raises OnClicked with itself;
 * selecting it toggles a highlight object and its route line. The route is the LineRenderer's
 * polyline, taken as points local to this transform. Its total length is measured once in Awake,
 * and GetPosition maps a progress fraction to a world position and a point to face.
 */
using System;
using ElleLia.VF.Raids.Data;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{    
    public class ExpeditionTablePawn : MonoBehaviour
    {
        // CDC - Variables
        [SerializeField] private PawnType _type;
        [SerializeField] private ExpeditionDefintionSO _expeditionDefinition;

        [SerializeField] private GameObject _selection;
        [SerializeField] private LineRenderer _lineRenderer;

        /// <summary>
        /// Sum of the polyline's segment lengths in the line's local points; it stays 0 when there
        /// is no line renderer or it has fewer than two points.
        /// </summary>
        private float _maxLength;

        // CDC - Properties
        public PawnType Type => _type;
        public ExpeditionDefintionSO ExpeditionDefiniton => _expeditionDefinition;

        internal ExpeditionController ExpeditionController { get; set; }

        private bool IsExpeditionPawn => _type == PawnType.Expedition;
        // CDC - Events
        internal event Action<ExpeditionTablePawn> OnClicked;
        #region MonoBehaviourMethods

        /// <summary>
        /// Measured once, so positions changed on the line renderer after Awake do not update the
        /// length used by GetPosition.
        /// </summary>
        private void Awake()
        {
            _maxLength = 0f;

            if (_lineRenderer == null) return;

            for (int i = 0; i < _lineRenderer.positionCount - 1; i++)
            {
                _maxLength += Vector3.Distance(_lineRenderer.GetPosition(i), _lineRenderer.GetPosition(i + 1));
            }
        }

        private void OnMouseDown()
        {
            OnClicked?.Invoke(this);
        }
        #endregion

        private void UpdateName()
        {
            if (_expeditionDefinition == null) name = "Empty Pawn";
            else name = _expeditionDefinition.ElementName;
        }
        #region Functionality        

        /// <summary>
        /// Shows or hides the highlight object together with the route line.
        /// </summary>
        internal void ToggleSelection(bool p_isSelected)
        {
            _selection?.SetActive(p_isSelected);
            _lineRenderer?.gameObject.SetActive(p_isSelected);
        }

        /// <summary>
        /// Returns the world position at fraction p_t of the route and, as the second item, the
        /// next vertex to face. Values at or below 0 and at or above 1 return the first or last
        /// point twice. Example, points (0,0,0), (4,0,0), (4,3,0): the length is 7. For p_t 0.8 the
        /// target distance is 5.6; the first segment (4) falls short, so current becomes 4. The
        /// second segment reaches it, and 1.6 of 3 along gives (4,1.6,0), facing (4,3,0).
        /// </summary>
        internal (Vector3, Vector3) GetPosition(float p_t)
        {
            if (p_t <= 0)
            {
                var p = transform.TransformPoint(_lineRenderer.GetPosition(0));
                return (p, p);
            }
            else if (p_t >= 1)
            {
                var p = transform.TransformPoint(_lineRenderer.GetPosition(_lineRenderer.positionCount - 1));
                return (p, p);
            }


            var length = _maxLength * p_t;
            var current = 0f;

            var position = Vector3.zero;
            var lookAt = Vector3.zero;

            for (int i = 0; i < _lineRenderer.positionCount - 1; i++)
            {
                var distance = Vector3.Distance(_lineRenderer.GetPosition(i), _lineRenderer.GetPosition(i + 1));

                if (current + distance >= length)
                {
                    var t = length - current;
                    lookAt = _lineRenderer.GetPosition(i + 1);
                    position = Vector3.Lerp(_lineRenderer.GetPosition(i), lookAt, t / distance);
                    break;
                }
                else
                {
                    current += distance;
                }
            }

            return (transform.TransformPoint(position), transform.TransformPoint(lookAt));
        }
        #endregion
    }

}
