/*
 * One-way binding converter that adds an integer offset, given as a string parameter, to a double
 * and clamps the sum at zero; other inputs pass through unchanged.
 */
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace Avalonia.PropertyGrid.Converters
{
    class SizeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                var rawValue = (double)value;
                if (parameter is string)
                {
                    // Example: 120 with "-20" gives 100, and 10 with "-20" gives 0 after clamping.
                    // A non-integer parameter makes int.Parse throw.
                    var result = rawValue + int.Parse((string)parameter);
                    return result < 0 ? 0 : result;
                }
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
