using System.Collections;

namespace ElleLia.Core.Tools.Logic
{
    public interface ICoroutinesSceneManager
    {
        /// <summary>
        /// Runs the coroutine on the scene's runner; the owner identifies who started it.
        /// </summary>
        void StartCoroutine(IEnumerator p_routine, object p_owner);
    }
}
