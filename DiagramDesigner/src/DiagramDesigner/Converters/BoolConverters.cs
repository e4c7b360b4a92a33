using System;
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;
using DiagramDesigner.Models;

namespace DiagramDesigner.Converters
{
    /// <summary>
    /// True shows bold, false normal (the active tab, project, diagram).
    /// </summary>
    public class BoolToFontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? FontWeight.Bold : FontWeight.Normal;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is FontWeight weight && weight >= FontWeight.Bold;
    }

    /// <summary>
    /// True shows the normal text brush, false a grey one (e.g. an installed package version
    /// against the others).
    /// </summary>
    public class BoolToForegroundConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? Brushes.Green : Brushes.Gray;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>
    /// True while a robot runs or is debugged (the run mode is not stop or idle), to enable the
    /// run-time buttons.
    /// </summary>
    public class RunModeToBoolConverter : IValueConverter
    {
        internal static bool IsRunning(object value) =>
            value is CurrentRunMode mode && mode != CurrentRunMode.CR_STOP && mode != CurrentRunMode.CR_IDLE;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => IsRunning(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>
    /// True while no robot runs, to enable the editing buttons.
    /// </summary>
    public class RunModeToInvBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !RunModeToBoolConverter.IsRunning(value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
