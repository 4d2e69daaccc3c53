using ElleLia.VF.Settlement.Data;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// A source of happiness for the whole settlement, added to the happiness manager.
    /// </summary>
    public interface IGlobalHappinessModifier
    {
        int GetHappinessModifier(HappinessSceneConfigSO p_happinessConfig);
    }
}
