/*
 * Cloth items add nothing to DurableItem; ItemSchemeSO.CreateEntityInstance makes them for schemes
 * of kind Cloth.
 */
using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// Cloth: armour.
    /// </summary>
    public class ClothItem : DurableItem
    {
        internal ClothItem(ItemSchemeSO p_scheme, UlongID p_id, string p_variant) : base(p_scheme, p_id, p_variant)
        {
        }
    }
}
