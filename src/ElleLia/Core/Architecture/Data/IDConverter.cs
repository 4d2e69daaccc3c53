using System;
using System.ComponentModel;
using System.Globalization;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// Converts the IDs (UintID, UlongID) to and from their text for serializers: written as their
    /// ToString, read from "0x" and hex digits, from decimal text or from an integral number, so
    /// an ID works as a saved value and as a dictionary key.
    /// </summary>
    public class IDConverter : TypeConverter
    {
        private readonly Type _type;

        public IDConverter(Type p_type)
        {
            _type = p_type;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext p_context, Type p_sourceType)
        {
            return p_sourceType == typeof(string) || p_sourceType.IsPrimitive || base.CanConvertFrom(p_context, p_sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext p_context, CultureInfo p_culture, object p_value)
        {
            ulong value;
            if (p_value is string text)
            {
                text = text.Trim();
                value = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                    ? ulong.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                    : ulong.Parse(text, CultureInfo.InvariantCulture);
            }
            else if (p_value is IConvertible number)
            {
                value = number.ToUInt64(CultureInfo.InvariantCulture);
            }
            else
            {
                return base.ConvertFrom(p_context, p_culture, p_value);
            }

            return _type == typeof(UintID) ? new UintID(checked((uint)value)) : new UlongID(value);
        }

        public override object ConvertTo(ITypeDescriptorContext p_context, CultureInfo p_culture, object p_value, Type p_destinationType)
        {
            if (p_destinationType == typeof(string) && p_value is UintID or UlongID)
            {
                return p_value.ToString();
            }

            return base.ConvertTo(p_context, p_culture, p_value, p_destinationType);
        }
    }
}
