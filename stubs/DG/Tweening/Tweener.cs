// Stand-in for DOTween's Tweener: one running tween of a target.
using System;

namespace DG.Tweening
{
    public class Tweener
    {
        private readonly Action<float> _apply;
        private readonly float _duration;
        private float _elapsed;

        internal Tweener(object p_target, float p_duration, Action<float> p_apply)
        {
            Target = p_target;
            _duration = p_duration;
            _apply = p_apply;
        }

        internal object Target { get; }

        /// <summary>
        /// Applies the value for the elapsed time; true once the end value is reached.
        /// </summary>
        internal bool Advance(float p_deltaTime)
        {
            _elapsed += p_deltaTime;
            float t = _duration <= 0f ? 1f : Math.Min(1f, _elapsed / _duration);
            _apply(t);
            return t >= 1f;
        }
    }
}
