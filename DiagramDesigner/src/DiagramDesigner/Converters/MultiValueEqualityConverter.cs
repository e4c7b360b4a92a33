/*
 * Returns true when every bound value equals the first or all of them are null; an empty list
 * gives true and a null list gives false.
 */
using Avalonia.Data.Converters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DiagramDesigner.Converters
{
    internal class MultiValueEqualityConverter : IMultiValueConverter
    {
        public object Convert(IList<object?> values, Type targetType, object? parameter, CultureInfo culture)
        {
            return 
                // if all the values are the same
                (values?.All(o => o?.Equals(values[0]) == true) == true)
                // or all are null
                || (values?.All(o => o == null) == true);
        }
    }
}
