/*
 * Edits properties whose type is named ImageType as text in a box next to a "..." button. The text
 * is turned into a property value with the type's TypeConverter on focus loss or on releasing
 * Enter. A failed conversion shows its message as a validation error on the box and leaves the
 * target unchanged. The button reflects on context.Property for a public instance method named
 * ShowEditor and calls it, ignoring any failure. HandlePropertyChanged finds the text box as the
 * first grid child and rewrites its text from the target's current value.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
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
    public class ImageTypeCellEditFactory : AbstractCellEditFactory
    {
        public override int ImportPriority => base.ImportPriority - 1000005;

        public override Control HandleNewProperty(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;
            // Matches on the simple type name alone; the namespace is not checked.
            if (property.PropertyType.Name != "ImageType")
            {
                return null;
            }
            // Obtained once per cell and shared by the LostFocus and KeyUp handlers.
            var converter = TypeDescriptor.GetConverter(property.PropertyType);
            var grid = new Grid();
            // The star column gives the text box the remaining width; the Auto column fits the
            // button.
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Parse("*")));
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Parse("Auto")));
            // Initial text is the value formatted by interpolation, so a null value shows as an
            // empty box.
            var textBox = new TextBox
            {
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9"),
                Text = $"{property.GetValue(target)}",
                VerticalContentAlignment = VerticalAlignment.Center,
                FontFamily = FontUtils.DefaultFontFamily,
            };
            textBox.Classes.Add("ItemValue");
            textBox.LostFocus += (s, e) =>
            {
                var newPropertyValue = textBox.Text;
                try
                {
                    // Earlier errors are removed before each attempt so only the latest failure is
                    // displayed.
                    DataValidationErrors.ClearErrors(textBox);
                    // On exception SetAndRaise is skipped; the typed text stays in the box with
                    // the error attached.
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
                // Commits like LostFocus; a later focus loss repeats the conversion with the same
                // text.
                if(e.Key == Key.Enter)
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
                Content = "...",
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9"),
            };
            btn.SetValue(Grid.ColumnProperty, 1);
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
                // A missing ShowEditor makes GetMethod return null, and the resulting exception
                // from Invoke is caught and dropped; a method needing arguments also fails there,
                // since none are passed.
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
            if (property.PropertyType.Name != "ImageType")
            {
                return false;
            }
            this.ValidateProperty(cellEdit, property, target);
            if (cellEdit is Grid grid)
            {
                if (grid.Children.Count > 0)
                {
                    // Depends on HandleNewProperty adding the text box before the button.
                    if(grid.Children[0] is TextBox textBox)
                    {
                        var value = property.GetValue(target);
                        var oldValue = textBox.Text;
                        textBox.Text = $"{value}";
                        // Both values reported are strings taken from the text box.
                        RaisePropertyValueChanged(context, oldValue, textBox.Text);
                        return true;
                    }
                }
            }
            return false;
        }
    }

}
