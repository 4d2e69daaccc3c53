/*
 * Keeps a growing pool of boats, each free until an expedition is assigned to it, and answers
 * lookups for a free boat or for the boat carrying a given expedition.
 */
using System;
using System.Collections.Generic;

namespace ElleLia.VF.Raids.Logic
{
    public class BoatController
    {
        /// <summary>
        /// Only code in this assembly can assign or clear it; a null value marks the boat free.
        /// </summary>
        public ExpeditionController Expedition { get; internal set; }
        public bool IsFree => Expedition == null;
    }

    public class BoatsController : IDisposable
    {
        /// <summary>
        /// Counts all boats, busy or free.
        /// </summary>
        public int MaxBoats => _boats.Count;

        public IReadOnlyList<BoatController> Boats => _boats;

        private List<BoatController> _boats = new List<BoatController>();

        public event Action<BoatController> OnBoatAdded;

        public BoatsController(int p_maxBoats)
        {
            // Runs before any caller can subscribe, so these first boats raise no OnBoatAdded for
            // outside listeners.
            AddBoats(p_maxBoats);
        }

        public void Dispose()
        {
            OnBoatAdded = null;
        }

        public void AddBoats(int p_amount)
        {
            // Zero or a negative amount adds nothing.
            for (int i = 0; i < p_amount; i++)
            {
                AddBoat();
            }
        }

        public void AddBoat()
        {
            var boat = new BoatController();
            _boats.Add(boat);

            OnBoatAdded?.Invoke(boat);
        }

        public bool HasFreeBoats()
        {
            return GetFreeBoat() != null;
        }

        public BoatController GetBoat(ExpeditionController p_expeditionController)
        {
            // Passing null matches the first free boat, since free boats hold a null expedition.
            foreach (var boat in _boats)
            {
                if (boat.Expedition == p_expeditionController)
                {
                    return boat;
                }
            }

            return null;
        }

        public BoatController GetFreeBoat()
        {
            foreach (var boat in _boats)
            {
                if (boat.IsFree)
                {
                    return boat;
                }
            }

            return null;
        }

        public int GetFreeBoatsCount()
        {
            int out_count = 0;

            foreach (var boat in _boats)
            {
                if (boat.IsFree)
                {
                    out_count++;
                }
            }

            return out_count;
        }
    }
}
