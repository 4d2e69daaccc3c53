using ElleLia.Core.Statistics.Data;
using System;
using ElleLia.VF.Items.Inventory.Equipment.Data;
using UnityEngine;
using UnityEngine.Localization;

namespace ElleLia.VF.Items.Data
{
    /// <summary>
    /// Which item class a scheme makes: a plain item, a tool (weapons, shields) or cloth (armour).
    /// Tools and cloth wear down and carry stat modifiers.
    /// </summary>
    public enum ItemKind
    {
        Item,
        Tool,
        Cloth
    }

    /// <summary>
    /// The inspector data of an item scheme.
    /// </summary>
    [Serializable]
    public class ItemSchemeData
    {
        [SerializeField] private string _name = "";
        [SerializeField] private LocalizedString _localizedName = null;
        [SerializeField] private Sprite _icon = null;
        [SerializeField] private ItemCategorySO _category = null;
        [SerializeField] private bool _canBeStacked = true;
        [SerializeField] private int _value = 0;

        [SerializeField] private ItemKind _kind = ItemKind.Item;
        /// <summary>
        /// Durability a new tool or cloth item starts with; unused by plain items.
        /// </summary>
        [SerializeField] private float _maxDurability = 100f;
        /// <summary>
        /// Stat modifiers of tool and cloth items; unused by plain items.
        /// </summary>
        [SerializeField] private StatModifiersReference[] _statModifiers = new StatModifiersReference[0];

        public string Name => _name;
        public LocalizedString LocalizedName => _localizedName;
        public Sprite Icon => _icon;
        public ItemCategorySO Category => _category;
        public bool CanBeStacked => _canBeStacked;
        public int Value => _value;

        public ItemKind Kind => _kind;
        public float MaxDurability => _maxDurability;
        public StatModifiersReference[] StatModifiers => _statModifiers;
    }
}
