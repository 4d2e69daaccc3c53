// Stand-in for DOTween's ShortcutExtensions: tweens of a Transform's position and rotation,
// interpolated linearly from the value at creation to the end value over the duration, advanced by
// PlayerLoop.Frame. DOKill stops the target's tweens where they are.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform p_target, Vector3 p_endValue, float p_duration)
        {
            Vector3 start = p_target.position;
            return TweenRunner.Add(new Tweener(p_target, p_duration, t => p_target.position = Vector3.Lerp(start, p_endValue, t)));
        }

        public static Tweener DORotateQuaternion(this Transform p_target, Quaternion p_endValue, float p_duration)
        {
            Quaternion start = p_target.rotation;
            return TweenRunner.Add(new Tweener(p_target, p_duration, t => p_target.rotation = Quaternion.Lerp(start, p_endValue, t)));
        }

        /// <summary>
        /// Removes every tween of p_target and returns how many there were.
        /// </summary>
        public static int DOKill(this Component p_target) => TweenRunner.Kill(p_target);
    }
}
