/*
 * Fills a details panel for one warrior: rank icon, name, power and defence points, level, and
 * four equipment slots. UpdateValues stores the warrior as CurrentWarrior so other code can see
 * which one is shown. The equipment array needs at least four entries, ordered main weapon, second
 * weapon, armor and shield.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ElleLia.VF.Raids.Logic;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpeditionWarriorSelectionInfo : MonoBehaviour
    {
        #region FIELDS

        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _name;

        [SerializeField] private TextMeshProUGUI _powerPoints;
        [SerializeField] private TextMeshProUGUI _defencePoints;
        [SerializeField] private TextMeshProUGUI _level;

        [SerializeField] private ExpeditionTableUiWarriorEquipment[] _equipment;

        #endregion FIELDS



        #region PROPERTIES

        internal WarriorController CurrentWarrior { get; private set; }

        #endregion PROPERTIES



        #region INIT

        internal void UpdateValues(WarriorController p_warriorController)
        {
            CurrentWarrior = p_warriorController;

            _icon.sprite = CurrentWarrior.Rank.Icon;
            _name.text = CurrentWarrior.Settler.BaseInfo.Name;
            // Points are shown with two decimals, so 12.5 becomes "12.50".
            _powerPoints.text = string.Format("{0:0.00}", CurrentWarrior.PowerPoints);
            _defencePoints.text = string.Format("{0:0.00}", CurrentWarrior.DefencePoints);
            _level.text = string.Format("{0}", CurrentWarrior.Level);
            // Every slot gets true as the second argument, which is the same for all four pieces
            // of equipment.
            _equipment[0].UpdateValues(p_warriorController.MainWeapon, true);
            _equipment[1].UpdateValues(p_warriorController.SecondWeapon, true);
            _equipment[2].UpdateValues(p_warriorController.Armor, true);
            _equipment[3].UpdateValues(p_warriorController.Shield, true);
        }
        #endregion INIT
    }
}
