// Stand-in for the Unity engine's player loop. This is the host's part: the host (a test or the
// example) calls Frame once per frame. A frame sets Time, runs Start once and then Update on every
// active and enabled MonoBehaviour, advances DOTween tweens, raises OnFrame (for runners such as
// coroutines) and finally destroys what Object.Destroy marked during the frame.
using System;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static event Action OnFrame;

        public static void Frame(float p_deltaTime = 1f / 60f)
        {
            Time.deltaTime = p_deltaTime;
            Time.time += p_deltaTime;

            MonoBehaviour[] behaviours = MonoBehaviour.Attached;
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.Started || behaviour.IsDestroyed || !behaviour.isActiveAndEnabled)
                    continue;
                behaviour.Started = true;
                Messages.Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.Started && !behaviour.IsDestroyed && behaviour.isActiveAndEnabled)
                    Messages.Send(behaviour, "Update");
            }

            DG.Tweening.TweenRunner.Advance(p_deltaTime);
            OnFrame?.Invoke();
            Object.DestroyPending();
        }
    }
}
