// Stand-in for the Unity engine's AnimationCurve and Keyframe: values at key times. Evaluate
// interpolates linearly between the keys and holds the first or last value outside them (the
// engine's default clamp; its tangents are not modelled).
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float p_time, float p_value)
        {
            time = p_time;
            value = p_value;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] _keys = new Keyframe[0];

        public AnimationCurve()
        {
        }

        public AnimationCurve(params Keyframe[] p_keys)
        {
            keys = p_keys;
        }

        /// <summary>
        /// A copy of the keys, sorted by time; setting replaces them.
        /// </summary>
        public Keyframe[] keys
        {
            get => (Keyframe[])_keys.Clone();
            set => _keys = value.OrderBy(key => key.time).ToArray();
        }

        public float Evaluate(float p_time)
        {
            if (_keys.Length == 0)
                return 0f;
            if (p_time <= _keys[0].time)
                return _keys[0].value;
            for (int i = 1; i < _keys.Length; i++)
            {
                if (p_time <= _keys[i].time)
                {
                    Keyframe from = _keys[i - 1];
                    Keyframe to = _keys[i];
                    return from.value + (to.value - from.value) * (p_time - from.time) / (to.time - from.time);
                }
            }
            return _keys[_keys.Length - 1].value;
        }

        public void CopyFrom(AnimationCurve p_other) => _keys = (Keyframe[])p_other._keys.Clone();
    }
}
