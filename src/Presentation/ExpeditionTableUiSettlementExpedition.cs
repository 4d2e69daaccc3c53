/*
 * One entry in the settlement's list of running expeditions. Initialize fills in the name, warrior
 * count, power and defence once, as they are at that moment. After that, only the time label is
 * kept current, by redrawing it on each OnMinutesAdded event of the day. OnDestroy removes that
 * subscription, so Initialize must have run before the object is destroyed.
 */
using ElleLia.VF.DateTime.Logic;
using ElleLia.VF.Raids.Logic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace ElleLia.VF.Raids.Presentation
{
    public class ExpeditionTableUiSettlementExpedition : MonoBehaviour
    {
        [SerializeField] private Button _button = default;
        [SerializeField] private TextMeshProUGUI _name = default;
        [SerializeField] private TextMeshProUGUI _warriors = default;
        [SerializeField] private TextMeshProUGUI _attack = default;
        [SerializeField] private TextMeshProUGUI _defence = default;
        [SerializeField] private TextMeshProUGUI _time = default;

        private IDateTimeSceneManager _timeManager = default;
        private ExpeditionController _expedition = default;

        public Button Button => _button;

        public TextMeshProUGUI Name => _name;

        public TextMeshProUGUI Warriors => _warriors;

        public TextMeshProUGUI Attack => _attack;

        public TextMeshProUGUI Defence => _defence;

        public TextMeshProUGUI Time => _time;

        public void Initialize(ExpeditionController p_expedition, IDateTimeSceneManager p_timeManager)
        {
            _expedition = p_expedition;
            _timeManager = p_timeManager;

            Name.text = _expedition.Definition.Name;
            Warriors.text = _expedition.Warriors.Length.ToString();

            Attack.text = _expedition.PowerPoints.ToString();
            Defence.text = _expedition.DefencePoints.ToString();

            // The time is drawn at once instead of waiting for the first minutes event.
            UpdateTime(0);
            _timeManager.Day.OnMinutesAdded += UpdateTime;
        }

        private void OnDestroy()
        {
            _timeManager.Day.OnMinutesAdded -= UpdateTime;
        }

        private void UpdateTime(byte p_second)
        {
            ulong time = _expedition.Time;
            // Example: a Time of 600 shows "10:00".
            Time.text = string.Format("{0:00}:{1:00}", time / 60, time % 60);
        }
    }
}
