// Stands in for the property grid package's own editors (not served here): text, numbers, booleans
// and enums, tried after every other factory.
using System;
using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.PropertyGrid.Utils;

namespace Avalonia.PropertyGrid.Controls.Factories
{
    internal class BuiltinCellEditFactory : AbstractCellEditFactory
    {
        public override int ImportPriority => int.MinValue;

        private static readonly Type[] NumberTypes =
        {
            typeof(byte), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
            typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal)
        };

        private static Type ValueType(PropertyDescriptor property)
        {
            return Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        }

        public override Control HandleNewProperty(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;
            var type = ValueType(property);
            var value = property.GetValue(target);

            if (type == typeof(bool))
            {
                var checkBox = new CheckBox { IsChecked = value as bool? };
                checkBox.IsCheckedChanged += (s, e) =>
                {
                    if (!Equals(checkBox.IsChecked, property.GetValue(target) as bool?))
                    {
                        SetAndRaise(context, checkBox, checkBox.IsChecked ?? false);
                    }
                };
                return checkBox;
            }

            if (type.IsEnum)
            {
                var comboBox = new ComboBox
                {
                    ItemsSource = Enum.GetValues(type),
                    SelectedItem = value,
                    HorizontalAlignment = HorizontalAlignment.Stretch
                };
                comboBox.SelectionChanged += (s, e) =>
                {
                    if (comboBox.SelectedItem != null && !Equals(comboBox.SelectedItem, property.GetValue(target)))
                    {
                        SetAndRaise(context, comboBox, comboBox.SelectedItem);
                    }
                };
                return comboBox;
            }

            if (Array.IndexOf(NumberTypes, type) >= 0)
            {
                var integral = type != typeof(float) && type != typeof(double) && type != typeof(decimal);
                var number = new NumericUpDown
                {
                    // a double the decimal box can't hold (NaN for "not set", infinities) shows empty
                    Value = value == null || (Convert.ToDouble(value) is var d && (double.IsNaN(d) || Math.Abs(d) >= 7.9e28)) ? null : Convert.ToDecimal(value),
                    Increment = 1,
                    FormatString = integral ? "0" : "",
                    HorizontalAlignment = HorizontalAlignment.Stretch
                };
                if (integral)
                {
                    number.Minimum = Convert.ToDecimal(type.GetField("MinValue").GetValue(null));
                    number.Maximum = Convert.ToDecimal(type.GetField("MaxValue").GetValue(null));
                }
                number.ValueChanged += (s, e) =>
                {
                    if (number.Value == null)
                    {
                        return;
                    }
                    var newValue = Convert.ChangeType(number.Value.Value, type);
                    if (!Equals(newValue, property.GetValue(target)))
                    {
                        try
                        {
                            DataValidationErrors.ClearErrors(number);
                            SetAndRaise(context, number, newValue);
                        }
                        catch (Exception ex)
                        {
                            DataValidationErrors.SetErrors(number, new[] { ex.Message });
                        }
                    }
                };
                return number;
            }

            var converter = property.Converter;
            if (value != null && converter.GetPropertiesSupported())
            {
                // shown as rows of nested properties by the grid
                return null;
            }

            if (type == typeof(string) || converter.CanConvertFrom(typeof(string)))
            {
                var textBox = new TextBox
                {
                    Text = converter.ConvertToString(value),
                    FontFamily = FontUtils.DefaultFontFamily,
                    VerticalContentAlignment = VerticalAlignment.Center
                };
                void Commit()
                {
                    try
                    {
                        DataValidationErrors.ClearErrors(textBox);
                        var newValue = type == typeof(string) ? textBox.Text : converter.ConvertFromString(textBox.Text);
                        if (!Equals(newValue, property.GetValue(target)))
                        {
                            SetAndRaise(context, textBox, newValue);
                        }
                    }
                    catch (Exception ex)
                    {
                        DataValidationErrors.SetErrors(textBox, new[] { ex.Message });
                    }
                }
                textBox.LostFocus += (s, e) => Commit();
                textBox.KeyUp += (s, e) =>
                {
                    if (e.Key == Key.Enter)
                    {
                        Commit();
                    }
                };
                return textBox;
            }

            return new TextBlock
            {
                Text = converter.ConvertToString(value),
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        public override bool HandlePropertyChanged(PropertyCellContext context)
        {
            var value = context.Property.GetValue(context.Target);
            object oldValue;
            object newValue;
            switch (context.CellEdit)
            {
                case CheckBox checkBox:
                    oldValue = checkBox.IsChecked;
                    checkBox.IsChecked = value as bool?;
                    newValue = checkBox.IsChecked;
                    break;
                case ComboBox comboBox:
                    oldValue = comboBox.SelectedItem;
                    comboBox.SelectedItem = value;
                    newValue = comboBox.SelectedItem;
                    break;
                case NumericUpDown number:
                    oldValue = number.Value;
                    number.Value = value == null ? null : Convert.ToDecimal(value);
                    newValue = number.Value;
                    break;
                case TextBox textBox:
                    oldValue = textBox.Text;
                    textBox.Text = context.Property.Converter.ConvertToString(value);
                    newValue = textBox.Text;
                    break;
                case TextBlock textBlock:
                    oldValue = textBlock.Text;
                    textBlock.Text = context.Property.Converter.ConvertToString(value);
                    newValue = textBlock.Text;
                    break;
                default:
                    return false;
            }
            ValidateProperty(context.CellEdit, context.Property, context.Target);
            RaisePropertyValueChanged(context, oldValue, newValue);
            return true;
        }
    }
}
