/*
 * Builds the right-click menu for diagram designer items. The menu is a fixed, ordered list of
 * localized entries, each with a Material icon, with separators between most groups. Every entry
 * is created by AddMenuItem, which wires it to the shared DesignerItem_Click handler.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using DiagramDesigner.Controls;
using Languages;
using Material.Icons;
using Material.Icons.Avalonia;
using System.Net.Http;
using System.Security.Policy;

namespace DiagramDesigner;

public partial class DiagramView : UserControl
{
    /// <summary>
    /// A new ContextMenu is built on each call, and the order of the calls below is the order shown
    /// on screen.
    /// </summary>
    private ContextMenu CreateDesignerItemContextMenu()
    {
        var menu = new ContextMenu();

        // Only this entry gets a custom icon colour: 0xFFFF0000 is ARGB with full alpha and full
        // red, so the breakpoint icon is opaque red.
        AddMenuItem(menu, Languages.Properties.Resources.BreakpointMenu, MaterialIconKind.Circle, new ImmutableSolidColorBrush(0xFFFF0000));
        AddMenuItem(menu, Languages.Properties.Resources.CutMenu, MaterialIconKind.ContentCut);
        AddMenuItem(menu, Languages.Properties.Resources.CopyMenu, MaterialIconKind.ContentCopy);
        AddMenuItem(menu, Languages.Properties.Resources.CopyID, MaterialIconKind.Identifier);
        AddMenuItem(menu, Languages.Properties.Resources.DeleteMenu, MaterialIconKind.Close);
        // Separators are added directly and get no click handler, so only MenuItem entries raise
        // DesignerItem_Click.
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.EditDescriptionItemMenu, MaterialIconKind.BookEdit);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.EnabledItemMenu, MaterialIconKind.CircleHalfFull);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.ToggleOutputItemMenu, MaterialIconKind.ExitToApp);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.ButtonDebugActiveBlock, MaterialIconKind.Play);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.ButtonDebugStepIntoBlock, MaterialIconKind.DebugStepInto);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.SetDefaultSize, MaterialIconKind.Resize);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.UpdateBlock, MaterialIconKind.Update);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.ToggleExpressionOnPauseItemMenu, MaterialIconKind.Pause);
        menu.Items.Add(new Separator());
        AddMenuItem(menu, Languages.Properties.Resources.ConvertToProcess, MaterialIconKind.ExitRun);

        return menu;
    }

    /// <summary>
    /// The header is the resource string passed in. A null foreground means the icon keeps its
    /// default brush.
    /// </summary>
    private void AddMenuItem(ContextMenu menu, string header, MaterialIconKind kind, IBrush foreground = null)
    {
        var icon = new MaterialIcon
        {
            Kind = kind,
            Margin = new Thickness(4)
        };
        // The assignment is skipped when no brush is given, so the icon is not forced to a colour.
        if (foreground != null)
            icon.Foreground = foreground;

        var item = new MenuItem
        {
            Header = header,
            Icon = icon
        };
        // Every entry shares one handler, and the clicked MenuItem arrives as the event sender.
        item.Click += DesignerItem_Click;
        menu.Items.Add(item);
    }
}
