/*
 * Builds, in code, the visual for one file entry of the project tree: a stretched grid with a file
 * icon in the first column and an editable name box in the second. The grid carries a context menu
 * whose entries come from CreateMenuItem, each wired to a click handler of this partial class. The
 * grid's Tag is bound to the DataContext of the enclosing ProjectView, so the view's model stays
 * reachable from the row. The name box's bindings resolve against the row's own data context, the
 * file item.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Immutable;
using DiagramDesigner.UserControls;
using DiagramDesigner.ViewModels;
using Material.Icons;
using Material.Icons.Avalonia;
using System;

namespace DiagramDesigner.Views;

public partial class ProjectView : UserControl
{
    private Grid CreateProjectItemView()
    {
        var grid = new Grid
        {
            VerticalAlignment = VerticalAlignment.Stretch,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
            ColumnDefinitions = new ColumnDefinitions("Auto,*"),
        };
        grid.Bind(TagProperty, new Binding(nameof(DataContext))
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
            {
                AncestorType = typeof(ProjectView),
            },
        });

        grid.ContextMenu = new ContextMenu
        {
            Items =
            {
                CreateMenuItem(Languages.Properties.Resources.ProjectContextFileAsMain, MaterialIconKind.Home, FileSetMainCommand_Click),
                new Separator(),
                CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderCut, MaterialIconKind.ContentCut, FileCutCommand_Click),
                CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderCopy, MaterialIconKind.ContentCopy, FileCopyCommand_Click),
                CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderDelete, MaterialIconKind.Delete, FileDeleteCommand_Click),
                CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderRename, MaterialIconKind.Rename, FileRenameCommand_Click),
                new Separator(),
                CreateMenuItem(Languages.Properties.Resources.ProjectContextFileShow, MaterialIconKind.FileFind, FileShowCommand_Click),
            },
        };

        var icon = new MaterialIcon
        {
            Width = 20,
            Height = 20,
            VerticalAlignment = VerticalAlignment.Center,
            Kind = MaterialIconKind.FileOutline,
        };
        Grid.SetColumn(icon, 0);
        // Binding to the resource observable keeps the icon colour in step when the "BlackBrush"
        // resource changes.
        icon.Bind(TemplatedControl.ForegroundProperty, icon.GetResourceObservable("BlackBrush"));
        grid.Children.Add(icon);

        var editBox = new EditBoxLibrary();
        // Two-way bindings let renaming and leaving edit mode write back to the item's DisplayName
        // and IsEditMode.
        editBox.Bind(EditBoxLibrary.ValueProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });
        editBox.Bind(EditBoxLibrary.IsEditingProperty, new Binding("IsEditMode") { Mode = BindingMode.TwoWay });
        editBox.Bind(EditBoxLibrary.IsBoldProperty, new Binding("Main"));
        editBox.Bind(EditBoxLibrary.IsNotInProjectProperty, new Binding("IsNotInProject"));
        editBox.Bind(EditBoxLibrary.ValueToolTipProperty, new Binding("ThisPath"));
        editBox.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(editBox, 1);
        grid.Children.Add(editBox);

        return grid;
    }

    /// <summary>
    /// Each item gets a 16-wide icon with a margin of 4 on every side, and the handler is
    /// subscribed once per created item.
    /// </summary>
    private static MenuItem CreateMenuItem(string header, MaterialIconKind kind, EventHandler<RoutedEventArgs> click)
    {
        var item = new MenuItem
        {
            Header = header,
            Icon = new MaterialIcon
            {
                Kind = kind,
                Width = 16,
                Margin = new Thickness(4),
            },
        };
        item.Click += click;
        return item;
    }
}
