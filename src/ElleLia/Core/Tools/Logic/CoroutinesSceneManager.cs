using System.Collections;
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.Tools.Logic
{
    /// <summary>
    /// Runs coroutines for the scene as the engine does: StartCoroutine runs the routine up to its
    /// first yield at once, then each frame (PlayerLoop.OnFrame) moves every running routine one
    /// step, so `yield return null` waits one frame. Any yielded value waits one frame; the
    /// callers yield nothing else.
    /// </summary>
    public class CoroutinesSceneManager : LogicManager<ISceneContainer>, ICoroutinesSceneManager, IInitializeElement, IDisposeElement
    {
        private readonly List<IEnumerator> _routines = new List<IEnumerator>();

        public CoroutinesSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void InitializeElement()
        {
            PlayerLoop.OnFrame += FrameHandler;
        }

        /// <summary>
        /// Stops every running routine.
        /// </summary>
        public void DisposeElement()
        {
            PlayerLoop.OnFrame -= FrameHandler;
            _routines.Clear();
        }

        /// <summary>
        /// The owner only names who started the routine; the callers never stop routines by owner,
        /// so it is not kept.
        /// </summary>
        public void StartCoroutine(IEnumerator p_routine, object p_owner)
        {
            if (p_routine.MoveNext())
                _routines.Add(p_routine);
        }

        private void FrameHandler()
        {
            // A routine started during this frame's steps waits for the next frame.
            foreach (IEnumerator routine in _routines.ToArray())
            {
                if (!routine.MoveNext())
                    _routines.Remove(routine);
            }
        }
    }
}
