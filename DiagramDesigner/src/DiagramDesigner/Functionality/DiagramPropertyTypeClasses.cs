/*
 * Picks one cell template style class for a control from a property-type name held in an attached
 * string property. The static constructor subscribes to the property's Changed event. Each new
 * value clears the target's classes and then adds exactly one class, chosen by comparing the name
 * against a fixed set of type names.
 */
using System;
using Avalonia;
using Avalonia.Collections;

namespace DiagramDesigner.Functionality;

public class DiagramPropertyTypeClasses
{
    
    public static readonly AttachedProperty<string> ClassesProperty =
        AvaloniaProperty.RegisterAttached<BindableStyleClasses, Avalonia.StyledElement, string>("Classes");
    
    static DiagramPropertyTypeClasses()
    {
        ClassesProperty.Changed.Subscribe(x 
            => HandleClassesChanged((AvaloniaObject)((AvaloniaPropertyChangedEventArgs)x).Sender, 
                x.NewValue.GetValueOrDefault<string>()));
    }

    private static void HandleClassesChanged(AvaloniaObject element, string classes)
    {
        if (element is Avalonia.StyledElement target)
        {
            // Every StyledElement is cleared before matching, so any class added to the target
            // elsewhere is removed as well.
            target.Classes.Clear();
            // The comparisons are exact and case-sensitive: "number" misses this branch and falls
            // through to the default.
            if (classes == "Number")
            {

                target.Classes.Add("CellTemplateNumber");
            }
            else if (classes == "Logical")
            {

                target.Classes.Add("CellTemplateLogical");
            }
            else if (classes == "Text")
            {
                target.Classes.Add("CellTemplateText");
            }
            else if (classes == "Hashtable")
            {

                // Hashtable, Dictionary, List, DataTable and Object all share CellTemplateButton.
                target.Classes.Add("CellTemplateButton");
            }
            else if (classes == "Dictionary")
            {

                target.Classes.Add("CellTemplateButton");
            }
            else if (classes == "DateTime")
            {

                target.Classes.Add("CellTemplateDateTime");
            }
            else if (classes == "List")
            {
                target.Classes.Add("CellTemplateButton");
            }
            else if (classes == "DataTable")
            {

                target.Classes.Add("CellTemplateButton");
            }
            else if (classes == "Money")
            {

                // Money reuses the numeric template.
                target.Classes.Add("CellTemplateNumber");
            }
            else if (classes == "SecureString")
            {

                target.Classes.Add("CellTemplateEmpty");
            }
            else if (classes == "Object")
            {

                target.Classes.Add("CellTemplateButton");
            }
            else
            {

                // Unknown names and null both end here and get CellTemplateNumber.
                target.Classes.Add("CellTemplateNumber");
            }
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
