using System;

namespace ElleLia.VF.Settlement.Logic
{
    public interface IHappinessSceneManager
    {
        /// <summary>
        /// Each handler returns a happiness modifier for the settler; they are summed.
        /// </summary>
        event Func<ISettlerAiManager, int> OnGetSettlerHappinessModifiers;

        void AddHappinessModifier(IGlobalHappinessModifier p_modifier);
        void RemoveHappinessModifier(IGlobalHappinessModifier p_modifier);

        /// <summary>
        /// Recalculates happiness now instead of at the next regular calculation.
        /// </summary>
        void ForceHappinessCalculation(bool p_notify);
    }
}
