using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [CreateAssetMenu(menuName = "Configs/Settlement/Happiness Scene Config", fileName = "Happiness_Scene_Config")]
    public class HappinessSceneConfigSO : ScriptableObject
    {
        /// <summary>
        /// Warriors' points needed per settler for the settlement to feel fully protected.
        /// </summary>
        [SerializeField] private float _protectionPointsPerSettler = 10f;
        /// <summary>
        /// Happiness given by full protection.
        /// </summary>
        [SerializeField] private int _maxProtectionModifier = 10;

        /// <summary>
        /// Rule chosen from the name, as no caller shows one: the modifier grows linearly with the
        /// warriors' points per settler, from 0 with no points to the configured maximum once
        /// each settler is covered by the configured points, and is floored to whole points.
        /// With no settlers there is no one to protect and the modifier is 0.
        /// </summary>
        public int GetProtectionModifier(int p_settlersCount, int p_warriorsPoints)
        {
            if (p_settlersCount <= 0)
            {
                return 0;
            }

            float protection = Mathf.Clamp01(p_warriorsPoints / (p_settlersCount * _protectionPointsPerSettler));

            return Mathf.FloorToInt(protection * _maxProtectionModifier);
        }
    }
}
