/*
 * Defines an attached Command property for Avalonia interactive elements that runs the command
 * when the element is pressed with a pointer. A static constructor subscribes to every change of
 * the property. When the new value is non-null, a pointer-pressed handler is attached to the
 * element. That handler reads the element's current command and executes it with a null parameter.
 */
using System;
using System.Windows.Input;
using Avalonia;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace MsBox.Avalonia.AttachadProperty;

public class HyperLinkCommand : AvaloniaObject
{
    /// <summary>
    /// Registered with Interactive as the host type, and HandleCommandChanged ignores any sender
    /// that isn't Interactive.
    /// </summary>
    public static readonly AttachedProperty<ICommand?> CommandProperty =
          AvaloniaProperty.RegisterAttached<HyperLinkCommand, Interactive, ICommand?>("Command");

    static HyperLinkCommand()
    {
        CommandProperty.Changed.Subscribe(x =>
        {
            HandleCommandChanged(x.Sender, x.NewValue.GetValueOrDefault());
        });
    }

    private static void HandleCommandChanged(AvaloniaObject element, ICommand? commandValue)
    {
        void Handler(object? s, RoutedEventArgs j)
        {
            if (s is Interactive i)
            {
                i.GetValue(CommandProperty).Execute(null);
            }
        }

        if (element is Interactive i)
        {
            if (commandValue is not null)
            {
                i.AddHandler(InputElement.PointerPressedEvent, Handler);
            }
            else
            {
                i.RemoveHandler(InputElement.PointerPressedEvent, Handler);
            }
        }
    }

    public static void SetCommand(AvaloniaObject element, ICommand commandValue)
    {
        element.SetValue(CommandProperty, commandValue);
    }

    public static ICommand? GetCommand(AvaloniaObject element)
    {
        return element.GetValue(CommandProperty);
    }
}
