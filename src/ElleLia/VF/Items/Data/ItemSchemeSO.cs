using ElleLia.Core.Architecture.Data;
using UnityEngine;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// The definition of an item; items are its instances, made by CreateEntityInstance.
    /// </summary>
    [CreateAssetMenu(menuName = "Schemes/Items/Item Scheme", fileName = "Item_Scheme")]
    public class ItemSchemeSO : DatabaseElementSO
    {
        [SerializeField] private ItemSchemeData _data = new ItemSchemeData();

        /// <summary>
        /// The highest instance number given out so far; runtime only, not serialized.
        /// </summary>
        private uint _lastInstanceNumber;

        public ItemSchemeData Data => _data;

        /// <summary>
        /// Makes an item of this scheme, of the class Data.Kind names (Item, ToolItem or
        /// ClothItem). Its ID is this scheme's ElementID (high 32 bits) and an instance number
        /// (low 32 bits). With p_newID the scheme gives the next free number (from 1) and
        /// p_instanceNumber is ignored; without it the item takes p_instanceNumber (loading
        /// restores a saved ID) and later numbers are counted past it. p_variant tells apart
        /// items of one scheme that must not share a stack; empty for the plain item. The
        /// container is the scene the item is made in; nothing in an item depends on it.
        /// </summary>
        public Item CreateEntityInstance(ISceneContainer p_container, uint p_instanceNumber = 0, string p_variant = "", bool p_newID = true)
        {
            if (p_newID)
            {
                _lastInstanceNumber++;
                p_instanceNumber = _lastInstanceNumber;
            }
            else if (p_instanceNumber > _lastInstanceNumber)
            {
                _lastInstanceNumber = p_instanceNumber;
            }

            UlongID id = new UlongID(ElementID, p_instanceNumber);

            switch (_data.Kind)
            {
                case ItemKind.Tool:
                    return new ToolItem(this, id, p_variant);
                case ItemKind.Cloth:
                    return new ClothItem(this, id, p_variant);
                default:
                    return new Item(this, id, p_variant);
            }
        }
    }
}
