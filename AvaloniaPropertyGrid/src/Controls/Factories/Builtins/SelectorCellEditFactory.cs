/*
 * Builds the cell editor for properties whose type is named "Selector": a text box in a star
 * column and a "..." button in an auto column. Text is turned into a value by the type's
 * TypeConverter when the box loses focus or Enter is pressed, then written back through
 * SetAndRaise. Conversion failures show as validation errors on the box. The button asks the
 * property descriptor to open its editor by reflection. HandlePropertyChanged refreshes the text
 * from the target and depends on the text box being the grid's first child.
 */
namespace Avalonia.PropertyGrid.Controls.Factories.Builtins
{
    using System;
    using System.ComponentModel;
    using Avalonia;
    using Avalonia.Collections;
    using Avalonia.Controls;
    using Avalonia.Controls.Documents;
    using Avalonia.Controls.Primitives;
    using Avalonia.Controls.Shapes;
    using Avalonia.Data;
    using Avalonia.Input;
    using Avalonia.Interactivity;
    using Avalonia.Markup.Xaml.MarkupExtensions;
    using Avalonia.Media;
    using Avalonia.PropertyGrid;
    using Avalonia.PropertyGrid.Utils;
    using PropertyModels.ComponentModel;
    using PropertyModels.Extensions;
    using Avalonia.Layout;
    using Avalonia.PropertyGrid.Localization;

    public class SelectorCellEditFactory : AbstractCellEditFactory
    {
        public override int ImportPriority => base.ImportPriority - 1000005;

        public override Control? HandleNewProperty(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;

            // Matching is by simple type name, so a type called Selector in any namespace
            // qualifies. Returning null leaves the property to other factories.
            if (property.PropertyType.Name != "Selector")
            {
                return null;
            }

            WatermarkAttribute? watermarkAttribute = property.GetCustomAttribute<WatermarkAttribute>();
            // One converter is fetched here and shared by both commit handlers below.
            TypeConverter converter = TypeDescriptor.GetConverter(property.PropertyType);

            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Parse("*")));
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Parse("Auto")));

            // The interpolation turns a null value into an empty string instead of the text
            // "null".
            var textBox = new TextBox()
            {
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9"),
                Text = $"{property.GetValue(target)}",
                VerticalContentAlignment = VerticalAlignment.Center,
                FontFamily = FontUtils.DefaultFontFamily
            };

            textBox.Classes.Add("ItemValue");

            if (watermarkAttribute is not null)
            {
                textBox.SetLocalizeBinding(TextBox.WatermarkProperty, watermarkAttribute.Watermask, BindingMode.Default);
            }

            // Errors are cleared before converting, so a successful commit removes a message left
            // by an earlier failure. A null Text is still passed on, and any exception it causes
            // lands in the catch.
            textBox.LostFocus += (s, e) =>
            {
                string? text = textBox.Text;
                try
                {
                    DataValidationErrors.ClearErrors(textBox);

                    object? value_ = converter.ConvertFrom(text!);

                    SetAndRaise(context, textBox, value_);
                }
                catch (Exception err)
                {
                    DataValidationErrors.SetErrors(textBox, new[] { err.Message });
                }
            };

            // Enter commits exactly like losing focus. An Enter followed by a focus change
            // therefore converts and sets the same text twice.
            textBox.KeyUp += (s, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    string? text = textBox.Text;

                    try
                    {
                        DataValidationErrors.ClearErrors(textBox);

                        object? value = converter.ConvertFrom(text!);

                        SetAndRaise(context, textBox, value);
                    }
                    catch (Exception err)
                    {
                        DataValidationErrors.SetErrors(textBox, new[] { err.Message });
                    }
                }
            };

            textBox.SetValue(Grid.ColumnProperty, 0);

            var button = new Button
            {
                Content = "...",
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9")
            };

            button.SetValue(Grid.ColumnProperty, 1);

            // The click only requests the external editor. Any resulting value change reaches the
            // cell through HandlePropertyChanged.
            button.Click += (s, e) => RaiseEditEvent(context);

            grid.Children.Add(textBox);
            grid.Children.Add(button);

            return grid;
        }

        /// <summary>
        /// Looks up a public parameterless ShowEditor on the descriptor's runtime type. If that
        /// method is absent, the null result throws at Invoke, the empty catch swallows it, and the
        /// click has no effect.
        /// </summary>
        private void RaiseEditEvent(PropertyCellContext context)
        {
            try
            {
                var property = context.Property;
                var method = property.GetType().GetMethod("ShowEditor", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                method!.Invoke(property, null);
            }
            catch
            {
            }
        }

        public override bool HandlePropertyChanged(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;
            var cellEdit = context.CellEdit;

            // Returning false lets another factory handle change notifications for non-Selector
            // properties.
            if (property.PropertyType.Name != "Selector")
            {
                return false;
            }

            // Validation runs against the current target value before the displayed text is
            // replaced.
            ValidateProperty(cellEdit, property, target);

            if (cellEdit is Grid grid && grid.Children.Count > 0)
            {
                // Index 0 is the text box because HandleNewProperty adds it before the button.
                if (grid.Children[0] is TextBox textBox)
                {
                    object? value = property.GetValue(target);
                    string? oldValue = textBox.Text;
                    textBox.Text = $"{value}";
                    // The event reports the old and new display strings, not the underlying
                    // objects.
                    RaisePropertyValueChanged(context, oldValue, textBox.Text);

                    return true;
                }
            }
            return false;
        }
    }
}
