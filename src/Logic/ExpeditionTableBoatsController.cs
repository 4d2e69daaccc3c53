/*
 * Shows each boat slot as a pawn on the expedition table and moves pawns along the routes of
 * running expeditions. The constructor lays out one pawn for every slot up to MaxBoats in a grid,
 * and subscribes to OnBoatAdded so each later boat adds one more pawn. AttachPawn binds a free
 * pawn to an expedition and its route pawn. Tick then tweens every bound pawn along that route.
 * DettachPawn unbinds a pawn and tweens it back to the grid pose recorded when it was created, and
 * Dispose unsubscribes and destroys all pawns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Construction.Data;
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Raids.Data;
using DG.Tweening;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    internal class ExpeditionTableBoatsController
    {
        private const float TWEEN_TIME = 0.5f;
        
        private readonly ExpeditionTableObjectData _data;
        private readonly IRaidsSceneManager _raidsManager;

        /// <summary>
        /// Pawns in creation order; CreatePawn uses the current count as the new pawn's grid index.
        /// </summary>
        private List<ExpeditionTableBoatPawn> _pawns = new List<ExpeditionTableBoatPawn>();

        public ExpeditionTableBoatsController(IRaidsSceneManager p_raidsManager, ExpeditionTableObjectData p_data)
        {
            _data = p_data;
            _raidsManager = p_raidsManager;
            
            CreatePawns();
            
            _raidsManager.BoatsController.OnBoatAdded += BoatAddedHandler;
        }

        internal void Dispose()
        {
            _raidsManager.BoatsController.OnBoatAdded -= BoatAddedHandler;
            
            DestroyPawns();
        }

        public void Tick()
        {
            foreach (var pawn in _pawns)
            {
                if (pawn.Expedition != null)
                {
                    var routeProgress = pawn.Expedition.Progress;
                    // Folds progress into an out-and-back value: 0 gives 0, 0.25 gives 0.5, 0.5
                    // gives 1, 0.75 gives 0.5 and 1 gives 0, so the boat reaches the route's far
                    // end halfway through and is back at the start when the expedition completes.
                    routeProgress = 1.0f - Mathf.Abs((routeProgress - 0.5f) * 2.0f);
                    // GetPosition returns a point on the route and a point to face; the heading is
                    // aimed from the pawn's current position, not from the new point.
                    var positions = pawn.ExpeditionPawn.GetPosition(routeProgress);
                    var position = positions.Item1;
                    var target = positions.Item2;
                    
                    // Each call starts a fresh half-second tween toward the latest route point.
                    pawn.transform.DOMove(position, TWEEN_TIME);
                    pawn.transform.DORotateQuaternion(Quaternion.Euler(GetBoatRotationTo(pawn.transform.position, target)), TWEEN_TIME);
                }
            }
        }

        private void CreatePawns()
        {
            for (int i = 0; i < _raidsManager.BoatsController.MaxBoats; i++)
            {
                CreatePawn();
            }
        }

        private void DestroyPawns()
        {
            for (int i = 0; i < _pawns.Count; i++)
            {
                UnityEngine.Object.Destroy(_pawns[i].gameObject);
            }
            
            // With the list dropped, Dispose has to be the last call made on this controller.
            _pawns = null;
        }

        internal void AttachPawn(ExpeditionController p_expedition, ExpeditionTablePawn[] p_expeditionTablePawns)
        {
            //NOTE: Getting first free boat pawn
            var boat = GetFreePawn();
            
            // Picks the route pawn whose definition matches the expedition; FirstOrDefault yields
            // null when none match.
            var expeditionPawn = p_expeditionTablePawns.FirstOrDefault(x => x.ExpeditionDefiniton == p_expedition.Definition);
            boat.Expedition = p_expedition;
            boat.ExpeditionPawn = expeditionPawn;

            var positions = boat.ExpeditionPawn.GetPosition(0.0f);
            var startPosition = positions.Item1;
            var target = positions.Item2;
            
            // The boat snaps to the route start and faces along it, with no tween, before Tick
            // begins moving it.
            boat.transform.SetPositionAndRotation(startPosition, Quaternion.Euler(GetBoatRotationTo(startPosition, target)));
        }

        internal void DettachPawn(ExpeditionController p_expeditionController)
        {
            foreach (var pawn in _pawns)
            {
                if (pawn.Expedition == p_expeditionController)
                {
                    pawn.Expedition = null;
                    
                    // Kills the move and rotate tweens started by Tick, so they can no longer pull
                    // the boat along the route while it returns.
                    pawn.transform.DOKill();
                    pawn.transform.DOMove(pawn.OriginPosition, TWEEN_TIME);
                    pawn.transform.DORotateQuaternion(pawn.OriginRotation, TWEEN_TIME);
                    
                    // Only the first pawn bound to this expedition is released.
                    break;
                }
            }
        }

        private void CreatePawn()
        {
            var size = GetBoatPrefabSize();
            var pawnGameObject = UnityEngine.Object.Instantiate(_data.BoatPawnPrefab, _data.BoatsPawnsGroup);
            // The grid cell comes from the pawn index: column is index modulo MaxBoatsColumns, row
            // is index divided by it. With 3 columns, a 2 by 4 collider and spacing 1, the fifth
            // pawn (index 4) is at column 1, row 1, so local x = 3 and z = 5.
            var localPosition = new Vector3(
                (size.x + _data.BoatPawnsSpacing) * (_pawns.Count % _data.MaxBoatsColumns), 
                0,
                (size.z + _data.BoatPawnsSpacing) * (_pawns.Count / _data.MaxBoatsColumns)
            );
            
            pawnGameObject.transform.localPosition = localPosition;
            
            var pawn = pawnGameObject.GetComponent<ExpeditionTableBoatPawn>();
            
            // The origin is read after the local position is set, so it holds the world pose that
            // DettachPawn returns the pawn to.
            pawn.OriginPosition = pawnGameObject.transform.position;
            pawn.OriginRotation = pawnGameObject.transform.rotation;
            
            _pawns.Add(pawn);
        }
        
        private ExpeditionTableBoatPawn GetFreePawn()
        {
            foreach (var pawn in _pawns)
            {
                if (pawn.Expedition == null)
                {
                    return pawn;
                }
            }
            
            // Null when every pawn is bound to an expedition.
            return null;
        }

        private Vector3 GetBoatPrefabSize()
        {
            // Cell size is taken from the prefab's BoxCollider, so the prefab needs one.
            return _data.BoatPawnPrefab.GetComponent<BoxCollider>().size;
        }
        
        private Vector3 GetBoatRotationTo(Vector3 origin, Vector3 position)
        {
            var normalVector = new Vector3(position.x - origin.x, 0, position.z - origin.z);
            // Yaw in degrees, measured from +Z toward +X with height ignored: a target straight
            // along +X gives 90, one along -Z gives 180.
            var angle = Mathf.Atan2(normalVector.x, normalVector.z) * 180f / Mathf.PI;
            
            return new Vector3(0, angle, 0);
        }

        private void BoatAddedHandler(BoatController p_boatController)
        {
            // The boat argument is not used; each added boat adds one pawn in the next grid cell.
            CreatePawn();
        }
    }
}
