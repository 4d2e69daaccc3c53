using UnityEngine;

namespace ElleLia.VF.Trade.Data
{
    /// <summary>
    /// A kind of trader. The raids module only keeps a reference to one in its reward lists, so
    /// the type has no data here yet.
    /// </summary>
    [CreateAssetMenu(menuName = "Configs/Trade/Trader Type Config", fileName = "Trader_Type_Config")]
    public class TraderTypeConfigSO : ScriptableObject
    {
    }
}
