/*
 * Resolves an image for a bound value. A Guid is used as a key to fetch a file thumbnail from the
 * main model, which is then turned into a bitmap. An ImageType with a non-empty Id is passed
 * through unchanged. Anything else gives null, and so do an empty Guid and a thumbnail that can't
 * be found or converted.
 */
using Avalonia.Data.Converters;
using System;
using System.Globalization;
using Avalonia;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Converters
{
    internal class GuidToImageConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            if (value is Guid)
            {
                var guidValue = (Guid)value;

                if (guidValue == Guid.Empty)
                {
                    return null;
                }

                // The thumbnail is looked up by the Guid's default string form, the hyphenated
                // 36-character text.
                var f1 = App.MainModel.GetFileThumbImage(guidValue.ToString());
                if (f1 != null)
                {
                    var image = ClassSystem.ToBitmapImage(f1);
                    if (image != null)
                    {
                        return image;
                    }
                }
            }
            else if (value is ImageType && value != null)
            {
                var imageType = value as ImageType;
                if (imageType.Id != Guid.Empty)
                {
                    return value;
                }
            }

            return null;
        }

        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
