// Stands in for the cell-edit factories of the property grid package (not served here): the base
// class that makes the editor of one property and keeps it in step with the object.
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Avalonia.Controls;

namespace Avalonia.PropertyGrid.Controls.Factories
{
    /// <summary>
    /// One property of one object as the grid shows it, with the editor made for it.
    /// </summary>
    public class PropertyCellContext
    {
        public PropertyCellContext(PropertyGrid owner, PropertyDescriptor property, object target)
        {
            Owner = owner;
            Property = property;
            Target = target;
        }

        public PropertyDescriptor Property { get; }

        public object Target { get; }

        public Control CellEdit { get; internal set; }

        internal PropertyGrid Owner { get; }

        /// <summary>The factory that made CellEdit; null for a row of nested properties.</summary>
        internal AbstractCellEditFactory Factory { get; set; }

        /// <summary>The object whose nested properties a row shows.</summary>
        internal object ShownValue { get; set; }
    }

    /// <summary>
    /// The grid asks each factory in turn, highest ImportPriority first, for the editor of a property;
    /// the first that does not return null makes it. Non-abstract subclasses with a public
    /// parameterless constructor are found in the loaded assemblies that use the grid.
    /// </summary>
    public abstract class AbstractCellEditFactory
    {
        public virtual int ImportPriority => 100;

        /// <summary>The editor of context.Property, or null when this factory does not edit it.</summary>
        public abstract Control HandleNewProperty(PropertyCellContext context);

        /// <summary>
        /// Shows the property's current value in context.CellEdit after the object reported a change;
        /// false when this factory does not edit it.
        /// </summary>
        public virtual bool HandlePropertyChanged(PropertyCellContext context)
        {
            return false;
        }

        /// <summary>
        /// Writes an edited value to the object and raises the grid's PropertyValueChanged.
        /// </summary>
        protected void SetAndRaise(PropertyCellContext context, Control sourceControl, object value)
        {
            var oldValue = context.Property.GetValue(context.Target);
            context.Property.SetValue(context.Target, value);
            ValidateProperty(sourceControl, context.Property, context.Target);
            RaisePropertyValueChanged(context, oldValue, value);
        }

        /// <summary>
        /// Checks the value against the property's validation attributes and shows their messages on
        /// the editor; true when there are none.
        /// </summary>
        protected bool ValidateProperty(Control sourceControl, PropertyDescriptor property, object target)
        {
            var value = property.GetValue(target);
            var validationContext = new ValidationContext(target ?? value ?? new object())
            {
                MemberName = property.Name,
                DisplayName = property.DisplayName
            };
            var errors = new List<object>();
            foreach (var attribute in property.Attributes.OfType<ValidationAttribute>())
            {
                var result = attribute.GetValidationResult(value, validationContext);
                if (result != ValidationResult.Success)
                {
                    errors.Add(result.ErrorMessage);
                }
            }
            if (errors.Count > 0)
            {
                DataValidationErrors.SetErrors(sourceControl, errors);
            }
            else
            {
                DataValidationErrors.ClearErrors(sourceControl);
            }
            return errors.Count == 0;
        }

        protected void RaisePropertyValueChanged(PropertyCellContext context, object oldValue, object newValue)
        {
            context.Owner?.RaisePropertyValueChanged(context, oldValue, newValue);
        }
    }
}
