// Stand-in for the Unity engine's UI Slider: a value kept between its minimum and maximum.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [SerializeField] private float _minValue = 0f;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value = 0f;

        public float value
        {
            get => _value;
            set => _value = Mathf.Clamp(value, _minValue, _maxValue);
        }
    }
}
