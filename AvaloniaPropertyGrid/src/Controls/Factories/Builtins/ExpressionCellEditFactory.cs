/*
 * Edits properties whose type is named Expression through a text box with a "..." button beside it
 * in a two-column grid. Typed text is converted with the type's TypeConverter when the box loses
 * focus or Enter is released. A conversion error is shown on the box as a validation error and
 * nothing is written. The button looks up a public instance ShowEditor method on the runtime type
 * of context.Property and invokes it. HandlePropertyChanged relies on the text box being the
 * grid's first child and refreshes its text from the target.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.PropertyGrid.Localization;
using Avalonia.PropertyGrid.Services;
using Avalonia.PropertyGrid.Utils;
using Avalonia.VisualTree;
using global::PropertyModels.ComponentModel;
using global::PropertyModels.Extensions;
using System;
using System.ComponentModel;
using System.Reflection;

namespace Avalonia.PropertyGrid.Controls.Factories.Builtins
{
    public class ExpressionCellEditFactory : AbstractCellEditFactory
    {
        public override int ImportPriority => base.ImportPriority - 1000005;

        public override Control HandleNewProperty(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;
            if (property.PropertyType.Name != "Expression")
            {
                return null;
            }
            var watMask = property.GetCustomAttribute<WatermarkAttribute>();
            // Resolved once per cell and captured by both commit handlers.
            var converter = TypeDescriptor.GetConverter(property.PropertyType);
            var grid = new Grid();
            // Column 0 stretches for the text box; column 1 sizes to the button.
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Parse("*")));
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Parse("Auto")));
            var textBox = new TextBox
            {
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9"),
                Text = $"{property.GetValue(target)}",
                VerticalContentAlignment = VerticalAlignment.Center,
                FontFamily = FontUtils.DefaultFontFamily,
            };
            textBox.Classes.Add("ItemValue");
            // Caps the box height at 100 and clips content drawn outside its bounds.
            textBox.MaxHeight = 100;
            textBox.MinWidth = 0;
            textBox.ClipToBounds = true;
            if (watMask is not null)
            {
                // The watermark is bound through the localization helper using the attribute's
                // Watermask value.
                textBox.SetLocalizeBinding(TextBox.WatermarkProperty, watMask.Watermask, BindingMode.Default);
            }
            textBox.LostFocus += (s, e) =>
            {
                var newPropertyValue = textBox.Text;
                try
                {
                    // Clearing first means a successful conversion removes a message left by an
                    // earlier failed attempt.
                    DataValidationErrors.ClearErrors(textBox);
                    // A throwing ConvertFrom jumps to the catch before SetAndRaise, so the target
                    // keeps its old value.
                    var value = converter.ConvertFrom(newPropertyValue);
                    SetAndRaise(context, textBox, value);
                }
                catch (Exception ex)
                {
                    DataValidationErrors.SetErrors(textBox, new[] { ex.Message });
                }
            };
            textBox.KeyUp += (s, e) =>
            {
                // Enter commits the same way as losing focus; leaving the box afterwards converts
                // and sets the same text a second time.
                if (e.Key == Key.Enter)
                {
                    var newPropertyValue = textBox.Text;
                    try
                    {
                        DataValidationErrors.ClearErrors(textBox);
                        var value = converter.ConvertFrom(newPropertyValue);
                        SetAndRaise(context, textBox, value);
                    }
                    catch (Exception ex)
                    {
                        DataValidationErrors.SetErrors(textBox, new[] { ex.Message });
                    }
                }
            };
            textBox.SetValue(Grid.ColumnProperty, 0);
            var btn = new Button
            {
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9"),
                Content = "...",
                VerticalAlignment = VerticalAlignment.Top
            };
            btn.SetValue(Grid.ColumnProperty, 1);
            // Leaves a two-unit gap between the text box and the button.
            btn.Margin = new Thickness(2, 0, 0, 0);
            btn.Click += (s, e) =>
            {
                RaiseEditEvent(context);
            };
            grid.Children.Add(textBox);
            grid.Children.Add(btn);

            return grid;
        }

        private void RaiseEditEvent(PropertyCellContext context)
        {
            try
            {
                var property = context.Property;
                // The lookup targets the object in context.Property itself, not the property's
                // value. If no public instance ShowEditor exists, method is null and Invoke
                // throws. The empty catch swallows that, like any exception from the editor. Null
                // arguments mean only a parameterless method can run.
                var method = property.GetType().GetMethod("ShowEditor", BindingFlags.Instance | BindingFlags.Public);
                method.Invoke(property, null);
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
            if (property.PropertyType.Name != "Expression")
            {
                return false;
            }
            this.ValidateProperty(cellEdit, property, target);
            // Expects the grid built above, with the text box added before the button.
            if (cellEdit is Grid grid)
            {
                if (grid.Children.Count > 0)
                {
                    if(grid.Children[0] is TextBox textBox)
                    {
                        var value = property.GetValue(target);
                        var oldValue = textBox.Text;
                        // Interpolation renders a null value as an empty string.
                        textBox.Text = $"{value}";
                        // The event reports the text before and after the refresh, not the typed
                        // values.
                        RaisePropertyValueChanged(context, oldValue, textBox.Text);
                        return true;
                    }
                }
            }
            return false;
        }
    }

}
