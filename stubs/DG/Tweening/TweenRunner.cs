// Stand-in for DOTween's tween manager: the running tweens, advanced once per frame by
// PlayerLoop.Frame in the order they were created. Tweens of a destroyed target stop.
using System.Collections.Generic;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tweener> s_tweens = new List<Tweener>();

        internal static Tweener Add(Tweener p_tween)
        {
            s_tweens.Add(p_tween);
            return p_tween;
        }

        internal static int Kill(object p_target) => s_tweens.RemoveAll(tween => tween.Target == p_target);

        internal static void Advance(float p_deltaTime)
        {
            foreach (Tweener tween in s_tweens.ToArray())
            {
                if (!s_tweens.Contains(tween))
                    continue;
                if ((tween.Target is UnityEngine.Object target && target == null) || tween.Advance(p_deltaTime))
                    s_tweens.Remove(tween);
            }
        }
    }
}
