using ElleLia.Core.Architecture.Data;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// A tool: weapons and shields.
    /// </summary>
    public class ToolItem : DurableItem
    {
        internal ToolItem(ItemSchemeSO p_scheme, UlongID p_id, string p_variant) : base(p_scheme, p_id, p_variant)
        {
        }
    }
}
