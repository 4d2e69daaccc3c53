using System;
using System.ComponentModel;
using System.Globalization;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// 32-bit ID of a database element. ToString and ToHex give "0x" and eight upper-case hex
    /// digits ("0x00030028"). Through its type converter it is written to JSON as that text and
    /// read back from it, from decimal text or from a number, so it works as a saved value and as
    /// a dictionary key.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(UintIDConverter))]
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

        /// <summary>
        /// Reads "0x..." as hex, other text as decimal.
        /// </summary>
        public static UintID Parse(string p_text)
        {
            string text = p_text.Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return new UintID(uint.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
            return new UintID(uint.Parse(text, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Converts UintID to and from its text (and from integral numbers) for serializers.
    /// </summary>
    public class UintIDConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext p_context, Type p_sourceType)
        {
            return p_sourceType == typeof(string) || p_sourceType.IsPrimitive || base.CanConvertFrom(p_context, p_sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext p_context, CultureInfo p_culture, object p_value)
        {
            if (p_value is string text) return UintID.Parse(text);
            if (p_value is IConvertible number) return new UintID(number.ToUInt32(CultureInfo.InvariantCulture));
            return base.ConvertFrom(p_context, p_culture, p_value);
        }

        public override object ConvertTo(ITypeDescriptorContext p_context, CultureInfo p_culture, object p_value, Type p_destinationType)
        {
            if (p_destinationType == typeof(string) && p_value is UintID id) return id.ToHex();
            return base.ConvertTo(p_context, p_culture, p_value, p_destinationType);
        }
    }
}
