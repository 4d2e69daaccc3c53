/*
 * Serializable scene bindings for one expedition table: its localized name, loot chest installer,
 * virtual camera, pawn groups for expeditions and per-sector map spots, boat pawn prefab and
 * layout settings, and Wwise events for raid start, failure and victory. A companion class ties
 * each sector asset to its pawn group and map transform. Both types only hold inspector references
 * and expose them read-only.
 */
using System;
using AK.Wwise;
using ElleLia.Core.Architecture.Logic;
using Cinemachine;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Raids.Data
{
    [Serializable]
    public class ExpeditionTableObjectData
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private LocalizedString _name = default;
        [SerializeField] private ObjectInstaller _lootChestInstaller = default;

        [SerializeField] private CinemachineVirtualCamera _virtualCamera = default;

        [SerializeField] private Transform _expeditionPawnsGroup = default;
        [SerializeField] private ExpeditionTableSectorReference[] _sectorsReferences = null;

        [SerializeField] private Transform _boatPawnsGroup = default;
        [SerializeField] private GameObject _boatPawnPrefab = default;
        /// <summary>
        /// Defaults to three columns and one unit of spacing until set in the inspector.
        /// </summary>
        [SerializeField] private int _maxBoatsColumns = 3;
        [SerializeField] private float _boatPawnsSpacing = 1f;

        /// <summary>
        /// Wwise events left unassigned in the inspector stay null.
        /// </summary>
        [SerializeField] private AK.Wwise.Event _startRaid = null;
        [SerializeField] private AK.Wwise.Event _failRaid = null;
        [SerializeField] private AK.Wwise.Event _winRaid = null;
        #endregion SERIALIZE_FIELDS



        #region PUBLIC_PROPERTIES
        public LocalizedString Name => _name;
        public ObjectInstaller LootChestInstaller => _lootChestInstaller;
        public CinemachineVirtualCamera VirtualCamera => _virtualCamera;
        public Transform ExpeditionPawnsGroup => _expeditionPawnsGroup;
        public ExpeditionTableSectorReference[] SectorsReferences => _sectorsReferences;
        public Transform BoatsPawnsGroup => _boatPawnsGroup;
        public GameObject BoatPawnPrefab => _boatPawnPrefab;
        public int MaxBoatsColumns => _maxBoatsColumns;
        public float BoatPawnsSpacing => _boatPawnsSpacing;

        public AK.Wwise.Event StartRaid => _startRaid;
        public AK.Wwise.Event FailRaid => _failRaid;
        public AK.Wwise.Event WinRaid => _winRaid;
        #endregion PUBLIC_PROPERTIES
    }
    
    /// <summary>
    /// Links one sector asset to the scene transforms used for that sector's pawns and its place on
    /// the map.
    /// </summary>
    [Serializable]
    public class ExpeditionTableSectorReference
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private ExpeditionSectorSO _sector = null;
        [SerializeField] private Transform _pawnsGroup = null;
        [SerializeField] private Transform _mapTransform = null;
        #endregion SERIALIZE_FIELDS
        
        
        #region PUBLIC_PROPERTIES
        public ExpeditionSectorSO Sector => _sector;
        public Transform PawnsGroup => _pawnsGroup;
        public Transform MapTransform => _mapTransform;
        #endregion PUBLIC_PROPERTIES
    }
}
