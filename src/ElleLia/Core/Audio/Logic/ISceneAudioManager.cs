using UnityEngine;

namespace ElleLia.Core.Audio.Logic
{
    public interface ISceneAudioManager
    {
        /// <summary>
        /// Plays the audio event on the game object; a null event plays nothing.
        /// </summary>
        void Post(AK.Wwise.Event p_event, GameObject p_gameObject);
    }
}
