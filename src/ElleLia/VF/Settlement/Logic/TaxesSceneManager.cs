using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settlement's taxes pool.
    /// </summary>
    public class TaxesSceneManager : LogicManager<ISceneContainer>, ITaxesSceneManager
    {
        private int _taxes;

        public event Action<int> OnTaxCollected;

        public TaxesSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public int GetTaxes()
        {
            return _taxes;
        }

        public void ModifyTaxes(int p_amount)
        {
            _taxes += p_amount;
        }

        /// <summary>
        /// Collects taxes from the settlers: adds the amount to the pool, then raises
        /// OnTaxCollected with it.
        /// </summary>
        public void CollectTaxes(int p_amount)
        {
            _taxes += p_amount;

            OnTaxCollected?.Invoke(p_amount);
        }
    }
}
