/*
 * Type converter that reports it can convert from no source type; when converting, it returns null
 * for a string value and an empty string for any other value.
 */
using System.ComponentModel;
using System.Globalization;
using System;

namespace EditMyBlocks
{
    /// <summary>
    /// Класс-конвертер
    /// </summary>
    internal class BlockImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            if (value is string v)
            {
                return null;
            }

            return "";
        }
    }
}
