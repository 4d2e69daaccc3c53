/*
 * Sector asset with a startup-unlock flag and a link to another sector, plus a display name
 * derived from the asset name.
 */
using UnityEngine;
using UnityEngine.Localization;

using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Raids.Data
{
    [CreateAssetMenu(menuName = "Definitions/Raids/Expedition Sector", fileName = "Expedition_Sector")]
    public class ExpeditionSectorSO : DatabaseElementSO
    {
        #region SERIALIZE_FIELDS
        [SerializeField] private bool _unlockAtStartup = false;
        [SerializeField] private ExpeditionSectorSO _unlockSector = null;
        #endregion SERIALIZE_FIELDS



        #region PUBLIC_PROPERTIES
        public ExpeditionSectorSO UnlockSector => _unlockSector;
        public bool UnlockAtStartup => _unlockAtStartup;
        /// <summary>
        /// Turns underscores into spaces and strips every "SO", including inside words, without
        /// trimming: "Forest_SO" becomes "Forest ".
        /// </summary>
        public override string ElementName => base.name.Replace("_", " ").Replace("SO", "");
        #endregion PUBLIC_PROPERTIES
    }
}
