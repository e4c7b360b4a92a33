/*
 * Builds a margin as fractions of a bound width and height. The first value scales the left and
 * right fractions, the second scales the top and bottom, and an optional third multiplies all
 * four.
 */
using Avalonia;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DiagramDesigner.Converters
{
    public class RelativeMarginToMarginConverter : IMultiValueConverter
    {
        /// <summary>
        /// Default fractions, with a much larger bottom than the other three sides.
        /// </summary>
        private Thickness relativeMargin_ = new Thickness(0.1, 0.1, 0.1, 0.65);

        public RelativeMarginToMarginConverter()
        {
        }
        public RelativeMarginToMarginConverter(Thickness relativeMargin)
        {
            relativeMargin_ = relativeMargin;
        }

        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            double hor = System.Convert.ToDouble(values[0]);
            double vert = System.Convert.ToDouble(values[1]);

            double scale = 1;
            if (values.Count >= 3)
            {
                scale = System.Convert.ToDouble(values[2]);
            }

            // With the default fractions, values 200 and 100 and no scale give 20, 10, 20, 65.
            return new Thickness(
                hor * relativeMargin_.Left * scale,
                vert * relativeMargin_.Top * scale,
                hor * relativeMargin_.Right * scale,
                vert * relativeMargin_.Bottom * scale
                );
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object? parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
