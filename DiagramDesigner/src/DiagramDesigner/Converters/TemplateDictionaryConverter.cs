/*
 * Picks a data template by string key from a dictionary filled in XAML, where [Content] makes the
 * converter's child elements its entries; conversion is one-way.
 */
using Avalonia.Controls.Templates;
using Avalonia.Data.Converters;
using Avalonia.Metadata;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace DiagramDesigner.Converters;

public class TemplateDictionaryConverter : IValueConverter
{
    [Content]
    public Dictionary<string, IDataTemplate> AvailableTemplates { get; } = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A key missing from the dictionary throws KeyNotFoundException, and non-string values
        // give null.
        if (value is string str) return AvailableTemplates[str];
        return null;
    }

    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
