using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;

namespace DiagramDesigner.Functionality
{
    /// <summary>
    /// Attached property that restyles a Rectangle from its DesignerItem's selection state; its
    /// string value is never read, only the change matters.
    /// </summary>
    public class RectangleBlockClasses
    {
        // Classes avalonia property definition.
        public static readonly AttachedProperty<string> ClassesProperty =
            AvaloniaProperty.RegisterAttached<BindableStyleClasses, StyledElement, string>("Classes", defaultBindingMode: BindingMode.OneTime);

        /// <summary>
        /// The handler reads IsSelected only when this property's value changes.
        /// </summary>
        static RectangleBlockClasses()
        {
            // Modifying the class of element when the Classes property is changed
            ClassesProperty.Changed.Subscribe(x => HandleClassesChanged(x.Sender, x.NewValue.GetValueOrDefault()));
        }

        /// <summary>
        /// Only a Rectangle whose DataContext is a DesignerItem is touched. Clearing drops every
        /// class, including any set in markup, so exactly one of the two classes remains.
        /// </summary>
        private static void HandleClassesChanged(AvaloniaObject element, string values)
        {
            Rectangle canvasElement = element as Rectangle;
            if (canvasElement != null)
            {
                var dataContext = canvasElement.DataContext as DesignerItem;
                if (dataContext != null)
                {
                    // Clear old classes
                    canvasElement.Classes.Clear();

                    // Add new class
                    if (dataContext.IsSelected == true)
                    {
                        canvasElement.Classes.Add("RectangleBlockSelected");
                    }
                    else
                    {
                        canvasElement.Classes.Add("RectangleBlockHide");
                    }
                }
            }
        }

        // A set method based on our classes property.
        public static void SetClasses(AvaloniaObject element, object commandValue)
        {
            element.SetValue(ClassesProperty, commandValue);
        }

        // A get method based on our classes property.
        public static object GetClasses(AvaloniaObject element)
        {
            return element.GetValue(ClassesProperty);
        }
    }
}
