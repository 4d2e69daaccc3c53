/*
 * Pays warrior wages out of the tax pool each time taxes are collected and turns any shortfall
 * into a penalty multiplier. The constructor subscribes to the tax event, so Dispose must be
 * called to remove the handler. Each collection that leaves wages unpaid raises a period counter,
 * which picks the config modifier. A collection that pays every wage in full restores the penalty
 * to 1. Save and Load keep the counter and the penalty under fixed keys.
 */
#nullable enable
using ElleLia.Core.Save.Logic;
using ElleLia.VF.Raids.Data;
using ElleLia.VF.Settlement.Logic;
using UnityEngine;

namespace ElleLia.VF.Raids.Logic
{
    public class RaidsWageController
    {
        internal const string SAVE_REGISTER_ID = "94eac433-810f-4d3a-aec3-0647fa6f1aab";

        private readonly RaidsSceneConfigSO _config;
        private readonly ITaxesSceneManager _taxesManager;
        private readonly IRaidsSceneManager _raidsManager;

        private int _unpaidPeriod;
        /// <summary>
        /// 1 means no penalty, and it goes back to 1 whenever a collection pays every wage in full.
        /// </summary>
        private float _penalty = 1;

        public float Penalty => _penalty;
        public RaidsWageController(RaidsSceneConfigSO p_config, ITaxesSceneManager p_taxesManager, IRaidsSceneManager p_raidsManager)
        {
            _config = p_config;
            _taxesManager = p_taxesManager;
            _raidsManager = p_raidsManager;

            _taxesManager.OnTaxCollected += TaxCollectedHandler;
        }

        public void Dispose()
        {
            _taxesManager.OnTaxCollected -= TaxCollectedHandler;
        }

        public int GetTotalWage() => CalculateTotalWage();

        /// <summary>
        /// Warriors are paid in list order, each from what is left of the tax pool, so later
        /// warriors are the first to go short. Example: with a pool of 4 and wages of 10 then 5,
        /// the first gets 4 and is 6 short, the second gets 0 and is 5 short, for 11 unpaid.
        /// </summary>
        private void TaxCollectedHandler(int p_taxCollected)
        {
            int unpaidWage = 0;
            foreach (WarriorController warrior in _raidsManager.Warriors)
            {
                int wage = warrior.GetTotalWage();

                int taxes = _taxesManager.GetTaxes();
                if (wage > taxes)
                {
                    _taxesManager.ModifyTaxes(-taxes);
                    warrior.PayWage(taxes);

                    int unpaid = Mathf.Abs(taxes - wage);
                    unpaidWage += unpaid;
                }
                else
                {
                    _taxesManager.ModifyTaxes(-wage);
                    warrior.PayWage(wage);
                }
            }

            if(unpaidWage > 0)
            {
                _unpaidPeriod++;

                // Once the config reports the maximum period, the counter still grows but the
                // penalty keeps its last value.
                if (_config.IsMaxWagePenalty(_unpaidPeriod)) return;

                RecalculatePenalty(p_taxCollected, unpaidWage);
            }
            else
            {
                Reset();
            }
        }

        private int CalculateTotalWage()
        {
            int wage = 0;
            foreach (WarriorController warrior in _raidsManager.Warriors) wage += warrior.GetTotalWage();
            return wage;
        }

        private void RecalculatePenalty(int p_taxes, int p_totalWage)
        {
            float configPenalty = _config.GetWagePenaltyModifier(_unpaidPeriod);
            // The penalty is the collected tax over the unpaid amount, times the config modifier.
            // The caller only gets here with unpaid above zero. Example: 50 collected, 100 unpaid
            // and a modifier of 0.5 give 0.25.
            _penalty = (float)p_taxes / p_totalWage * configPenalty;
        }

        private void Reset()
        {
            _unpaidPeriod = 0;
            _penalty = 1;
        }

        internal void Save(ISaveRegisterController p_register)
        {
            p_register.SetValue(0u, _unpaidPeriod, true);

            p_register.SetValue(1u, 0, true);

            p_register.SetValue(2u, _penalty, true);
        }

        internal void Load(ILoadRegisterController p_register)
        {
            _unpaidPeriod = p_register.GetValue<int>(0u, true);

            _ = p_register.GetValue<int>(1u, true);

            _penalty = p_register.GetValue<float>(2u, true);
        }
    }
}
