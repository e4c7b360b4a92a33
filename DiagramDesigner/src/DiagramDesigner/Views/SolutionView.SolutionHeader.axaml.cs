using System.ComponentModel;
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using ReactiveUI.Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media.Immutable;
using Avalonia.Threading;
using Material.Icons;
using Material.Icons.Avalonia;
using ReactiveUI;
using DiagramDesigner.ViewModels;
using DiagramDesigner.Converters;
using Languages.Properties;

namespace DiagramDesigner.Views;

/// <summary>
/// User control for displaying and managing the solution structure in a tree view.
/// </summary>
public partial class SolutionView : UserControl
{
    /// <summary>
    /// Icon kinds are given as numeric enum values, so they depend on the enum's numbering in the
    /// referenced icon package.
    /// </summary>
    private const MaterialIconKind AddProjectIconKind = (MaterialIconKind)3191;
    private const MaterialIconKind SolutionIconKind = (MaterialIconKind)3175;

    /// <summary>
    /// Creates the converter that turns a boolean into a font weight.
    /// </summary>
    private static object CreateBoolToFontWeightConverter()
    {
        return new BoolToFontWeightConverter();
    }

    /// <summary>
    /// Creates the converter that shows the active project in bold.
    /// </summary>
    private static object CreateActiveProjectFontWeightConverter()
    {
        return new ActiveProjectFontWeightConverter();
    }

    /// <summary>
    /// Creates the converter that tells whether a project is the active one.
    /// </summary>
    private static object CreateActiveProjectMatchConverter()
    {
        return new ActiveProjectMatchConverter();
    }

    /// <summary>
    /// Builds the header of the solution node: an icon, the display name and a context menu for adding projects.
    /// </summary>
    private Control BuildSolutionHeader()
    {
        // The fully transparent background (alpha 0) makes the whole row, including the empty
        // space beside the text, respond to pointer input, so a right-click anywhere on the header
        // opens the context menu.
        var grid = new Grid
        {
            Background = new ImmutableSolidColorBrush(0x00FFFFFFu)
        };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // The icon column sizes to its content and the name column takes the remaining width.
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

        var addProjectItem = new MenuItem
        {
            Header = Languages.Properties.Resources.AddProjectMenu,
            Icon = new MaterialIcon
            {
                Kind = AddProjectIconKind,
                Width = 16d,
                Margin = new Thickness(4d)
            }
        };
        // The handler is attached here because the header is built in code, not in markup.
        addProjectItem.Click += SolutionAddProjectCommand_Click;

        var contextMenu = new ContextMenu();
        contextMenu.Items.Add(addProjectItem);
        grid.ContextMenu = contextMenu;

        // The foreground is an opaque ARGB color (alpha 0xFF), so the icon keeps the same blue
        // under any theme.
        var icon = new MaterialIcon
        {
            Width = 20d,
            Height = 20d,
            VerticalAlignment = VerticalAlignment.Center,
            Foreground = new ImmutableSolidColorBrush(0xFF4682B4u),
            Kind = SolutionIconKind
        };
        Grid.SetColumn(icon, 0);
        grid.Children.Add(icon);

        var nameText = new TextBlock
        {
            Margin = new Thickness(7d, 0d, 7d, 0d),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(nameText, 1);
        // The binding path is resolved against the header's data context, so the name follows that
        // object's DisplayName.
        nameText.Bind(TextBlock.TextProperty, new Binding("DisplayName"));
        // A dynamic resource lets the text color follow theme changes after the header is built.
        nameText.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("BlackBrush"));
        grid.Children.Add(nameText);

        return grid;
    }
}
