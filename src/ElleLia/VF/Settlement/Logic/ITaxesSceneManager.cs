using System;

namespace ElleLia.VF.Settlement.Logic
{
    public interface ITaxesSceneManager
    {
        /// <summary>
        /// Raised with the amount collected, after it has been added to the taxes pool.
        /// </summary>
        event Action<int> OnTaxCollected;

        /// <summary>
        /// The taxes pool.
        /// </summary>
        int GetTaxes();

        /// <summary>
        /// Adds the amount to the taxes pool; a negative amount takes from it.
        /// </summary>
        void ModifyTaxes(int p_amount);
    }
}
