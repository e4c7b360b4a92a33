/*
 * Returns the first bitmap that can be built from the bound values, scanning from the last value
 * back to the first, so later bindings take priority.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml.Converters;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using System;
using System.Collections.Generic;
using System.Globalization;
using Material.Icons.Avalonia;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Converters
{
    internal class MultiPathToImageConverter : IMultiValueConverter
    {
        public object? Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            if (values == null)
                return null;

            try
            {
                // For values [a, b, c] it tries c, then b, then a; a value that yields no image
                // falls through to the next earlier one.
                for (int i = values.Count - 1; i >= 0; i--)
                {
                    var image = ClassSystem.ToBitmapImage(values[i]);
                    if (image != null)
                    {
                        return image;
                    }
                }
            }
            catch
            {
            }

            // An exception from any attempt ends the scan at once, and earlier values are not
            // tried.
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
