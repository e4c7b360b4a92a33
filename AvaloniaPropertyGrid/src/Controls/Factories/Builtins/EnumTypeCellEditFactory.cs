/*
 * Supplies a drop-down editor for properties whose type is named EnumType; the combo box lists
 * EnumList and starts on SelectedValue. Picking an entry writes a Clone of the current value
 * carrying the new text back to the target. HandlePropertyChanged pushes the target's current
 * selection into the box and raises the value-changed event.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using global::PropertyModels.ComponentModel;
using global::PropertyModels.Extensions;
using System.ComponentModel;

namespace Avalonia.PropertyGrid.Controls.Factories.Builtins
{
    public class EnumTypeCellEditFactory : AbstractCellEditFactory
    {
        public override int ImportPriority => base.ImportPriority - 1000007;

        public override Control HandleNewProperty(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;
            // Compares only the simple type name, ignoring the namespace.
            if (property.PropertyType.Name != "EnumType")
            {
                return null;
            }
            var enumProperty = (ToolboxItem.EnumType)property.GetValue(target);

            var control = new ComboBox
            {
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9"),
                ItemsSource = enumProperty.EnumList,
                SelectedItem = enumProperty.SelectedValue,
                FontSize = 12,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            control.SelectionChanged += (s, e) =>
            {
                // String interpolation turns a null SelectedItem into "", so a cleared selection
                // against a null SelectedValue still counts as a change.
                var newPropertyValue = $"{control.SelectedItem}";
                var currentValue = (ToolboxItem.EnumType)property.GetValue(target);
                // Setting SelectedItem in HandlePropertyChanged can raise SelectionChanged; this
                // comparison then finds the values equal and writes nothing back.
                if (newPropertyValue != currentValue.SelectedValue)
                {
                    SetAndRaise(context, control, currentValue.Clone(newPropertyValue));
                }
            };
            return control;
        }

        public override bool HandlePropertyChanged(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;
            var cellEdit = context.CellEdit;
            if (property.PropertyType.Name != "EnumType")
            {
                return false;
            }
            this.ValidateProperty(cellEdit, property, target);
            if (cellEdit is ComboBox comboBox)
            {
                // Captured before the update so the event reports both the previous and the new
                // selection.
                var oldValue = comboBox.SelectedItem;
                var newValue = (ToolboxItem.EnumType)property.GetValue(target);
                comboBox.SelectedItem = newValue.SelectedValue;
                this.RaisePropertyValueChanged(context, oldValue, comboBox.SelectedItem);
                return true;
            }
            return false;
        }
    }

}
