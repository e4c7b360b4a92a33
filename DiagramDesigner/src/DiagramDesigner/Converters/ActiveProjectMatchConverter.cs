/*
 * Reports whether the first two multi-binding values are equal; later values are ignored, and a
 * null list or fewer than two values give false.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using System.Linq;
using DiagramDesigner.Models;
using System.Collections.Generic;

namespace DiagramDesigner.Converters
{
    public class ActiveProjectMatchConverter : IMultiValueConverter
    {
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            if (values == null || values.Count < 2)
            {
                return false;
            }

            return Equals(values[0], values[1]);
        }
    }
}
