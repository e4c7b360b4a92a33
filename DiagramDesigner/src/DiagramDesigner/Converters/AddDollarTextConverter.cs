/*
 * Adds a leading dollar sign to a bound value's text and strips it again on the way back.
 */
using System.Globalization;
using Avalonia.Data.Converters;

namespace DiagramDesigner.Converters
{
    public class AddDollarTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            return "$" + $"{value}";
        }

        public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            // TrimStart removes every leading '$', so "$$5" converts back to "5"; a null value
            // becomes an empty string.
            return $"{value}".TrimStart('$');
        }
    }
}
