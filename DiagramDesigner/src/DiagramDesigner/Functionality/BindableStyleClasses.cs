/*
 * Defines an attached string property, Classes, whose every change replaces the style classes of
 * the StyledElement it is set on with that one value; a static constructor wires the change
 * handler, and SetClasses and GetClasses write and read the value.
 */
using Avalonia;
using Avalonia.Data;
using Avalonia.Styling;
using System;

namespace DiagramDesigner.Functionality
{
    public class BindableStyleClasses
    {
        public static readonly AttachedProperty<string> ClassesProperty =
            AvaloniaProperty.RegisterAttached<BindableStyleClasses, StyledElement, string>("Classes", defaultBindingMode: BindingMode.OneTime);

        static BindableStyleClasses()
        {
            ClassesProperty.Changed.Subscribe(x => HandleClassesChanged(x.Sender, x.NewValue.GetValueOrDefault()));
        }

        private static void HandleClassesChanged(AvaloniaObject element, string classes)
        {
            if (element is StyledElement styledElement)
            {
                // Clear comes first, so the element ends up with only this class rather than
                // keeping earlier ones.
                styledElement.Classes.Clear();
                styledElement.Classes.Add(classes ?? "");
            }
        }

        public static void SetClasses(AvaloniaObject element, object commandValue)
        {
            element.SetValue(ClassesProperty, commandValue);
        }

        public static string GetClasses(AvaloniaObject element)
        {
            return element.GetValue(ClassesProperty);
        }
    }
}
