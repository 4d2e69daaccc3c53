using System;
using System.ComponentModel;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// 64-bit ID of an item instance: the high 32 bits are the UintID of the item's scheme, the low
    /// 32 bits the instance number. ToString and ToHex give "0x" and sixteen upper-case hex digits.
    /// Written to JSON as that text through its type converter, like UintID.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(IDConverter))]
    public readonly struct UlongID : IEquatable<UlongID>
    {
        private readonly ulong _value;

        public ulong Value => _value;

        public UlongID(ulong p_value)
        {
            _value = p_value;
        }

        public UlongID(UintID p_schemeID, uint p_instance)
        {
            _value = ((ulong)p_schemeID.Value << 32) | p_instance;
        }

        /// <summary>
        /// The scheme part: the high 32 bits.
        /// </summary>
        public UintID GetUintID() => new UintID((uint)(_value >> 32));

        public string ToHex() => $"0x{_value:X16}";

        public override string ToString() => ToHex();

        public bool Equals(UlongID p_other) => _value == p_other._value;

        public override bool Equals(object p_obj) => p_obj is UlongID other && Equals(other);

        public override int GetHashCode() => _value.GetHashCode();

        public static bool operator ==(UlongID p_left, UlongID p_right) => p_left._value == p_right._value;

        public static bool operator !=(UlongID p_left, UlongID p_right) => p_left._value != p_right._value;
    }
}
