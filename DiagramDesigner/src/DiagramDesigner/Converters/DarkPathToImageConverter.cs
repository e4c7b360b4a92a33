/*
 * Turns resource paths from a multi-binding into a bitmap, picking the dark-theme variant when the
 * app setting asks for it. With one value, that value is the path. With two or more, the second is
 * used under the dark theme and the first otherwise, and any further values are ignored. An empty
 * list, a null path, an image that can't be loaded or any exception all give null, so the binding
 * shows no image.
 */
using Avalonia;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using DiagramDesigner.Infrastructure;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DiagramDesigner.Converters
{
    internal class DarkPathToImageConverter : IMultiValueConverter
    {
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            if (values == null)
                return null;

            try
            {
                if (values.Count == 0)
                {
                    return null;
                }

                object path = null;
                
                if (values.Count == 1)
                {
                    path = values[0];
                }
                else
                {
                    // The theme flag is read on each conversion and is not one of the bound
                    // values, so a theme switch only shows once the binding converts again.
                    if (Settings.Instance.IsDarkTheme)
                    {
                        path = values[1];
                    }
                    else
                    {
                        path = values[0];
                    }
                }

                if (path != null)
                {
                    var image = ClassSystem.ToBitmapImageFromResource(path);
                    if (image != null)
                    {
                        return image;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
