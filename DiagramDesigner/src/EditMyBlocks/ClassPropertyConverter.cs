using System.ComponentModel;
using System.Globalization;
using System;

namespace EditMyBlocks
{
    /// <summary>
    /// Класс-конвертер, используется для отображения параметра
    /// </summary>
    internal class ClassPropertyConverter : ExpandableObjectConverter
    {
        // Overrides the ConvertTo method of TypeConverter.
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // Only ClassProperty values get their name as text; others use the default conversion.
            if (destType == typeof(string))
            {
                if (value is ClassProperty p)
                    return p.ToString();
            }
            return base.ConvertTo(context, culture, value, destType);
        }
    }
}
