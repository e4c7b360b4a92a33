using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.PropertyGrid.Controls;
using Avalonia.PropertyGrid.ToolboxItem;
using Avalonia.Threading;
using Avalonia.VisualTree;
using PropertyModels.ComponentModel;
using Xunit;
using static Program.Tests.AvaloniaPropertyGrid.PropertyGridTests;

namespace Program.Tests.AvaloniaPropertyGrid;

/// <summary>
/// AvaloniaPropertyGrid's factories pick their values by type name, as the designer's Expression, ImageType and
/// Selector are named, and their "..." calls ShowEditor on the property's descriptor.
/// </summary>
public class CellEditFactoryTests
{
    public class TextConverter<T> : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if ($"{value}" == "bad")
            {
                throw new FormatException("not a value");
            }
            return Activator.CreateInstance(typeof(T), value);
        }
    }

    public abstract class TextValue
    {
        protected TextValue(string text) => Text = text;
        public string Text { get; }
        public override string ToString() => Text;
    }

    [TypeConverter(typeof(TextConverter<Expression>))]
    public class Expression(string text) : TextValue(text);

    [TypeConverter(typeof(TextConverter<ImageType>))]
    public class ImageType(string text) : TextValue(text);

    [TypeConverter(typeof(TextConverter<Selector>))]
    public class Selector(string text) : TextValue(text);

    /// <summary>A value of the described object, with the editor the "..." opens.</summary>
    public class ValueDescriptor(string name, Dictionary<string, object> values, params Attribute[] attributes) : PropertyDescriptor(name, attributes)
    {
        public int EditorShown;

        public void ShowEditor() => EditorShown++;

        public override Type ComponentType => typeof(Described);
        public override bool IsReadOnly => false;
        public override Type PropertyType => values[Name].GetType();
        public override bool CanResetValue(object component) => false;
        public override object GetValue(object component) => values[Name];
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) => values[Name] = value;
        public override bool ShouldSerializeValue(object component) => false;
    }

    public class Described : CustomTypeDescriptor
    {
        public readonly Dictionary<string, object> Values = new()
        {
            ["Level"] = new EnumType("Low;High", "Level") { SelectedValue = "Low" },
            ["Code"] = new Expression("1+1"),
            ["Picture"] = new ImageType("image"),
            ["Target"] = new Selector("<wnd/>"),
        };

        public readonly List<ValueDescriptor> Descriptors;

        public Described()
        {
            Descriptors = Values.Keys.Select(k => k == "Code"
                ? new ValueDescriptor(k, Values, new WatermarkAttribute("hint"))
                : new ValueDescriptor(k, Values)).ToList();
        }

        public override PropertyDescriptorCollection GetProperties() => new(Descriptors.ToArray());

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => GetProperties();
    }

    [AvaloniaFact]
    public void Builtin_editors_edit_EnumType_Expression_ImageType_and_Selector_and_their_button_shows_the_editor()
    {
        var described = new Described();
        var grid = new PropertyGrid { SelectedObject = described };
        var events = new List<PropertyValueChangedEventArgs>();
        grid.PropertyValueChanged += (s, e) => events.Add(e);
        var window = PropertyGridTests.Show(grid);

        var combo = Find<ComboBox>(window).Single();
        Assert.Equal(new[] { "Low", "High" }, combo.Items.Cast<string>());
        combo.SelectedItem = "High";
        Assert.Equal("High", ((EnumType)described.Values["Level"]).SelectedValue);
        Assert.Contains(events, e => $"{e.OldValue}" == "Low" && $"{e.NewValue}" == "High");

        var cells = window.GetVisualDescendants().OfType<Grid>()
            .Where(g => g.Children.Count == 2 && g.Children[0] is TextBox && g.Children[1] is Button).ToList();
        Assert.Equal(3, cells.Count);
        foreach (var (cell, index) in cells.Select((c, i) => (c, i)))
        {
            var descriptor = described.Descriptors[index + 1];
            var textBox = (TextBox)cell.Children[0];
            Assert.Equal($"{described.Values[descriptor.Name]}", textBox.Text);

            Click(window, (Button)cell.Children[1]);
            Assert.Equal(1, descriptor.EditorShown);

            PropertyGridTests.Type(window, textBox, "new " + descriptor.Name);
            Assert.Equal("new " + descriptor.Name, $"{described.Values[descriptor.Name]}");
            Assert.Equal(descriptor.PropertyType.Name, described.Values[descriptor.Name].GetType().Name);

            // text the converter refuses is shown as an error and leaves the value
            PropertyGridTests.Type(window, textBox, "bad");
            Assert.Equal("new " + descriptor.Name, $"{described.Values[descriptor.Name]}");
            Assert.Contains("not a value", DataValidationErrors.GetErrors(textBox).Cast<object>().Select(o => $"{o}"));
        }
        Assert.Equal("hint", ((TextBox)cells[0].Children[0]).Watermark);
    }
}
