/*
 * Turns a DesignerItem's selection, breakpoint and highlight flags into style classes on the
 * control the attached property is set on. Setting the property, through SetClasses or a binding,
 * raises its Changed event, and the handler wired in the static constructor applies the classes.
 */
using System;
using Avalonia;
using Avalonia.Collections;

namespace DiagramDesigner.Functionality;

public class DesignerItemClasses
{
    public static readonly AttachedProperty<object> ClassesProperty =
        AvaloniaProperty.RegisterAttached<BindableStyleClasses, Avalonia.StyledElement, object>("Classes");

    static DesignerItemClasses()
    {
        // The flags are read only when the property value changes, so a flag that changes on the
        // same item reaches the classes only once the property is set again.
        ClassesProperty.Changed.Subscribe(x => HandleClassesChanged((AvaloniaObject)((AvaloniaPropertyChangedEventArgs)x).Sender, x.NewValue.GetValueOrDefault<object>()));
    }

    private static void HandleClassesChanged(AvaloniaObject element, object obj)
    {
        if (element is Avalonia.StyledElement target)
        {
            // Non-DesignerItem values, null included, leave existing classes untouched; a selected
            // breakpoint item ends with exactly RectangleBlockSelected and
            // RectangleBlockBreakpoint.
            if (obj is DesignerItem designerItem)
            {
                target.Classes.Clear();

                if (designerItem.IsSelected)
                    target.Classes.Add("RectangleBlockSelected");
                if (designerItem.Breakpoint)
                    target.Classes.Add("RectangleBlockBreakpoint");
                if (designerItem.IsHighlightAsOut)
                    target.Classes.Add("RectangleBlockHighlightAsOut");
            }
        }
    }

    public static void SetClasses(AvaloniaObject element, object commandValue)
    {
        element.SetValue(ClassesProperty, commandValue);
    }

    public static object GetClasses(AvaloniaObject element)
    {
        return element.GetValue(ClassesProperty);
    }
}
