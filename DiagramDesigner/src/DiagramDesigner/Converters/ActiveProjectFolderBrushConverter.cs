/*
 * Picks the folder brush for a multi-binding: IndianRed when the first two bound values are equal,
 * Goldenrod otherwise, including when fewer than two values arrive.
 */
using System.Collections.Generic;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;

namespace DiagramDesigner.Converters
{
    public class ActiveProjectFolderBrushConverter : IMultiValueConverter
    {
        private static readonly SolidColorBrush ActiveBrush = new SolidColorBrush(Colors.IndianRed, 1);
        private static readonly SolidColorBrush InactiveBrush = new SolidColorBrush(Colors.Goldenrod, 1);

        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            if (values == null || values.Count < 2)
            {
                return InactiveBrush;
            }

            // Two nulls compare equal here, so they also get the active brush.
            if (!Equals(values[0], values[1]))
            {
                return InactiveBrush;
            }

            return ActiveBrush;
        }
    }
}
