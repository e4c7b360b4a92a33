/*
 * Builds a checked-list editor for properties whose type is named EnumMultiType and keeps it in
 * step with the target object. The initial checks come from the value's comma-separated
 * SelectedValue. Each change of checks is joined back into such a string and written to the target
 * as a fresh copy made by Clone, not by mutating the current instance. HandlePropertyChanged goes
 * the other way: it copies the target's current selection string into the control and raises the
 * value-changed event with the old and new strings.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using global::PropertyModels.ComponentModel;
using global::PropertyModels.Extensions;
using System.ComponentModel;
using System.Linq;

namespace Avalonia.PropertyGrid.Controls.Factories.Builtins
{
    public class EnumMultiTypeCellEditFactory : AbstractCellEditFactory
    {
        /// <summary>
        /// Lowers the inherited priority by 1000009, more than the EnumType factory (1000007) and
        /// the Expression and ImageType factories (1000005) do.
        /// </summary>
        public override int ImportPriority => base.ImportPriority - 1000009;

        public override Control HandleNewProperty(PropertyCellContext context)
        {
            var property = context.Property;
            var target = context.Target;
            // Only the simple type name is compared, so a same-named type from another namespace
            // also passes and would then fail the cast below.
            if (property.PropertyType.Name != "EnumMultiType")
            {
                return null;
            }
            // The value must be non-null, since the initializer reads its EnumList and selection.
            var enumProperty = (ToolboxItem.EnumMultiType)property.GetValue(target);

            var control = new CheckedListEdit
            {
                [!Border.BorderBrushProperty] = new DynamicResourceExtension("GrayBrush9"),
                Items = enumProperty.EnumList.ToArray(),
                SelectedItems = enumProperty.GetSelectedItems(),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                SelectedValuesAsString = enumProperty.SelectedValue
            };
            control.SelectedItemsChanged += (s, e) =>
            {
                // Example: checking "A" and "C" gives "A,C", the same format GetSelectedItems
                // splits apart again.
                var newPropertyValue = string.Join(",", control.SelectedItems);
                control.SelectedValuesAsString = newPropertyValue;
                var currentValue = (ToolboxItem.EnumMultiType)property.GetValue(target);
                // Skips the write when the joined string already equals the stored selection.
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
            if (property.PropertyType.Name != "EnumMultiType")
            {
                return false;
            }
            this.ValidateProperty(cellEdit, property, target);
            if (cellEdit is CheckedListEdit checkedList)
            {
                // Read before overwriting so the raised event carries both the previous and the
                // refreshed string.
                var oldValue = checkedList.SelectedValuesAsString;
                var newValue = (ToolboxItem.EnumMultiType)property.GetValue(target);
                checkedList.SelectedValuesAsString = newValue.SelectedValue;
                this.RaisePropertyValueChanged(context, oldValue, checkedList.SelectedValuesAsString);
                return true;
            }
            return false;
        }
    }

}
