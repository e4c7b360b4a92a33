/*
 * Offsets a double by the integer in the converter parameter, clamping below at 0; other values
 * pass through and ConvertBack is unsupported.
 */
using Avalonia.Data.Converters;
using System;
using System.Globalization;

namespace DiagramDesigner.Converters;

internal class SizeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is double myValue)
        {
            if (parameter is string param)
            {
                // For example, 30 with "-50" gives 0, and with "10" gives 40.
                var myRes = myValue + int.Parse(param);
                return myRes < 0 ? 0 : myRes;
            }
        }

        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
