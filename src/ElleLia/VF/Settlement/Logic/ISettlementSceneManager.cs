/*
 * Exposes a settlement's name and the manager of its settlers.
 */
namespace ElleLia.VF.Settlement.Logic
{
    public interface ISettlementSceneManager
    {
        string SettlementName { get; }

        ISettlersSceneManager Settlers { get; }
    }
}
