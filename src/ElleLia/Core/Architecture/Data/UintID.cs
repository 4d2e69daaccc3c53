using System;
using System.ComponentModel;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// 32-bit ID of a database element. ToString and ToHex give "0x" and eight upper-case hex
    /// digits ("0x00030028"). Through its type converter it is written to JSON as that text and
    /// read back from it, from decimal text or from a number, so it works as a saved value and as
    /// a dictionary key.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(IDConverter))]
    public readonly struct UintID : IEquatable<UintID>
    {
        private readonly uint _value;

        public uint Value => _value;

        public UintID(uint p_value)
        {
            _value = p_value;
        }

        public string ToHex() => $"0x{_value:X8}";

        public override string ToString() => ToHex();

        public bool Equals(UintID p_other) => _value == p_other._value;

        public override bool Equals(object p_obj) => p_obj is UintID other && Equals(other);

        public override int GetHashCode() => _value.GetHashCode();

        public static bool operator ==(UintID p_left, UintID p_right) => p_left._value == p_right._value;

        public static bool operator !=(UintID p_left, UintID p_right) => p_left._value != p_right._value;

        public static implicit operator UintID(uint p_value) => new UintID(p_value);
    }
}
