using ElleLia.VF.Gods.Data;

namespace ElleLia.VF.Gods.Logic
{
    public interface IGodsSceneManager
    {
        /// <summary>
        /// The favour points the settlement holds with the god.
        /// </summary>
        int GetFavorPoints(GodDefinitionSO p_god);
    }
}
