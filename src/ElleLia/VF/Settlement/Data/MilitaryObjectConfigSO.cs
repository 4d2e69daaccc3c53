using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    /// <summary>
    /// Config of the military building given to its manager by the installer.
    /// </summary>
    [CreateAssetMenu(menuName = "Configs/Settlement/Military Object Config", fileName = "Military_Object_Config")]
    public class MilitaryObjectConfigSO : ScriptableObject
    {
    }
}
