using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using UnityEngine;

namespace ElleLia.Core.Audio.Logic
{
    /// <summary>
    /// Plays the scene's sound events through the audio engine.
    /// </summary>
    public class SceneAudioManager : LogicManager<ISceneContainer>, ISceneAudioManager
    {
        public SceneAudioManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void Post(AK.Wwise.Event p_event, GameObject p_gameObject)
        {
            p_event?.Post(p_gameObject);
        }
    }
}
