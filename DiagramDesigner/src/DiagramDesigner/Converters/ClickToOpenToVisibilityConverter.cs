using Avalonia.Data;
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;

namespace DiagramDesigner.Converters
{
    internal class ClickToOpenToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects at least two booleans, visible then pinned. True only when visible, not pinned
        /// and every later value is true. A missing, null or non-bool value throws inside and gives
        /// false.
        /// </summary>
        public object Convert(IList<object?> values, Type targetType, object? parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                bool isVisible = (bool)values[0];
                bool isPinned = (bool)values[1];

                // If it's not visible, return false
                if (!isVisible)
                {
                    return false;
                }

                // If it's visible but pinned, return false (don't close when clicked)
                if (isPinned)
                {
                    return false;
                }

                // If it's visible and not pinned, all further conditions must also hold
                if (values.Count > 2)
                {
                    for (int i = 2; i < values.Count; i++)
                    {
                        if (!(bool)values[i])
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
