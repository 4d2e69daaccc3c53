using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.Time.Logic
{
    /// <summary>
    /// The game's own clock tick. The callers show no tick rate, so it takes the plainest one:
    /// OnCustomTick is raised once per frame, from the frame loop's PlayerLoop.OnFrame.
    /// </summary>
    public class TimeProjectManager : LogicManager<IProjectContainer>, ITimeProjectManager, IInitializeElement, IDisposeElement
    {
        public event Action OnCustomTick;

        public TimeProjectManager(IProjectContainer p_container) : base(p_container)
        {
        }

        public void InitializeElement()
        {
            PlayerLoop.OnFrame += FrameHandler;
        }

        public void DisposeElement()
        {
            PlayerLoop.OnFrame -= FrameHandler;
        }

        private void FrameHandler()
        {
            OnCustomTick?.Invoke();
        }
    }
}
