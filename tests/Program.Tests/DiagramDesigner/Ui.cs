using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.VisualTree;
using DiagramDesigner.Functionality;

namespace Program.Tests.DiagramDesigner;

/// <summary>Mouse and keyboard on the Designer's windows, as a user works them.</summary>
internal static class Ui
{
    public static Point Center(Visual c, TopLevel top) =>
        c.TranslatePoint(new Point(c.Bounds.Width / 2, c.Bounds.Height / 2), top)!.Value;

    private static TopLevel Top(Visual c) => TopLevel.GetTopLevel(c)!;

    /// <summary>Whether the control is in a window, visible and laid out with a size, so it can be pressed.</summary>
    public static bool Shown(Visual c) =>
        c != null && TopLevel.GetTopLevel(c) != null && c.IsEffectivelyVisible && c.Bounds.Width > 0 && c.Bounds.Height > 0;

    public static void Click(Visual c)
    {
        // a control that shows only once the jobs in hand have run (a menu's entry as its popup
        // opens) is waited for; one scrolled out of sight (the ribbon's far end) is brought into view
        ProjectTests.RunUntil(() => Shown(c));
        if (c is Control control)
        {
            control.BringIntoView();
            Designer.Run();
        }
        var top = Top(c);
        var p = Center(c, top);
        top.MouseDown(p, MouseButton.Left);
        top.MouseUp(p, MouseButton.Left);
        Designer.Run();
    }

    public static void DoubleClick(Visual c)
    {
        var top = Top(c);
        var p = Center(c, top);
        top.MouseDown(p, MouseButton.Left);
        top.MouseUp(p, MouseButton.Left);
        top.MouseDown(p, MouseButton.Left);
        top.MouseUp(p, MouseButton.Left);
        Designer.Run();
    }

    /// <summary>
    /// Hovers the block of one connector, presses on the connector where its point shows, moves to
    /// the other and lets go there.
    /// </summary>
    public static void Drag(Visual from, Visual to)
    {
        var top = Top(from);
        var a = Center(from, top);
        var b = Center(to, top);
        top.MouseMove(Center(from.FindAncestorOfType<DesignerItem>()!, top));
        top.MouseMove(a);
        Designer.Run();
        top.MouseDown(a, MouseButton.Left);
        top.MouseMove(new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2), RawInputModifiers.LeftMouseButton);
        top.MouseMove(b, RawInputModifiers.LeftMouseButton);
        top.MouseUp(b, MouseButton.Left);
        Designer.Run();
    }

    /// <summary>Replaces the text of a box by typing, then leaves the box with Tab.</summary>
    public static void Type(TextBox box, string text)
    {
        var top = Top(box);
        box.Focus();
        box.SelectAll();
        Designer.Run();
        top.KeyTextInput(text);
        top.KeyPress(Key.Tab, RawInputModifiers.None, PhysicalKey.Tab, "\t");
        Designer.Run();
    }

    /// <summary>Types into an edit box that has the focus, then ends the edit with Enter.</summary>
    public static void TypeAndEnter(TextBox box, string text)
    {
        Designer.Run();
        var top = Top(box);
        top.KeyTextInput(text);
        top.KeyPress(Key.Enter, RawInputModifiers.None, PhysicalKey.Enter, "\r");
    }

    public static T Named<T>(Visual root, string name) where T : Control =>
        root.GetVisualDescendants().OfType<T>().First(c => c.Name == name);
}
