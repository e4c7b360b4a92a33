using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Avalonia.Data.Converters;
using Avalonia.Media;
using ToolboxDesigner.Core;

namespace DiagramDesigner.Converters
{
    /// <summary>
    /// True shows, false hides (IsVisible).
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is true;
    }

    /// <summary>
    /// True hides, false shows.
    /// </summary>
    public class BoolToInvertVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is not true;
    }

    /// <summary>
    /// True shows the text in italics (e.g. a file that is not in the project).
    /// </summary>
    public class BoolToFontItalicConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? FontStyle.Italic : FontStyle.Normal;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Shows the element while the value is null (e.g. the shape of a block without an image).
    /// </summary>
    public class NullToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// True when there is a value.
    /// </summary>
    public class NullToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value != null;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// A path, file or avares address as an image (null when it can't be read).
    /// </summary>
    public class PathToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var path = value is System.IO.FileInfo file ? file.FullName : value?.ToString();
            if (string.IsNullOrEmpty(path)) return null;
            return ClassSystem.ToBitmapImageFromResource(path);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The toolbox blocks that are not hidden (by the search or by the settings).
    /// </summary>
    public class RemoveInvisibleItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is IEnumerable items ? items.OfType<ToolboxItemSettings>().Where(i => !i.Invisible).ToList() : value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The toolbox groups that are not hidden; the result follows the changes of the source list.
    /// </summary>
    public class RemoveInvisibleItemConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not IEnumerable source) return value;
            var result = new ObservableCollection<ToolboxSettings>();
            void Fill()
            {
                result.Clear();
                foreach (var toolbox in source.OfType<ToolboxSettings>().Where(t => !t.Invisible))
                    result.Add(toolbox);
            }
            Fill();
            if (source is INotifyCollectionChanged changes)
                changes.CollectionChanged += (_, _) => Fill();
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
