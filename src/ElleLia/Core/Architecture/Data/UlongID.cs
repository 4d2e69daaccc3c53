using System;
using System.ComponentModel;
using System.Globalization;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// 64-bit ID of an item instance: the high 32 bits are the UintID of the item's scheme, the low
    /// 32 bits the instance number. ToString and ToHex give "0x" and sixteen upper-case hex digits.
    /// Written to JSON as that text through its type converter, like UintID.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(UlongIDConverter))]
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

        /// <summary>
        /// Reads "0x..." as hex, other text as decimal.
        /// </summary>
        public static UlongID Parse(string p_text)
        {
            string text = p_text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return new UlongID(ulong.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            return new UlongID(ulong.Parse(text, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Converts UlongID to and from its text (and from integral numbers) for serializers.
    /// </summary>
    public class UlongIDConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext p_context, Type p_sourceType)
        {
            return p_sourceType == typeof(string) || p_sourceType.IsPrimitive || base.CanConvertFrom(p_context, p_sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext p_context, CultureInfo p_culture, object p_value)
        {
            if (p_value is string text) return UlongID.Parse(text);
            if (p_value is IConvertible number) return new UlongID(number.ToUInt64(CultureInfo.InvariantCulture));
            return base.ConvertFrom(p_context, p_culture, p_value);
        }

        public override object ConvertTo(ITypeDescriptorContext p_context, CultureInfo p_culture, object p_value, Type p_destinationType)
        {
            if (p_destinationType == typeof(string) && p_value is UlongID id) return id.ToHex();
            return base.ConvertTo(p_context, p_culture, p_value, p_destinationType);
        }
    }
}
