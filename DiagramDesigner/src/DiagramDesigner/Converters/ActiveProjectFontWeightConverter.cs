/*
 * Returns bold when the first two multi-binding values are equal by object.Equals, otherwise
 * normal; a null list or fewer than two values also give normal.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using System.Linq;
using Avalonia.Media;
using DiagramDesigner.Models;
using System.Collections.Generic;

namespace DiagramDesigner.Converters
{
    public class ActiveProjectFontWeightConverter : IMultiValueConverter
    {
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            if (values == null || values.Count < 2)
            {
                return FontWeight.Normal;
            }

            return Equals(values[0], values[1]) ? FontWeight.Bold : FontWeight.Normal;
        }
    }
}
