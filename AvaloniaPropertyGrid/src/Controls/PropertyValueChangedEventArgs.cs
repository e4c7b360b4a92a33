/*
 * Routed event arguments carrying a property's value before and after a change; both are plain
 * object properties that handlers may overwrite.
 */
using Avalonia.Interactivity;

namespace Avalonia.PropertyGrid.Controls
{
    public class PropertyValueChangedEventArgs : RoutedEventArgs
    {
        public PropertyValueChangedEventArgs(RoutedEvent routedEvent, object source, object oldValue, object newValue) : base(routedEvent, source)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public object NewValue { get; set; }
        public object OldValue { get; set; }
    }
}
