/*
 * Builds in code the solution-tree row for a project file: a grid with a file icon in an
 * auto-width column and an inline-editable name filling the rest, plus a right-click menu. Most
 * menu entries bind to commands on the SolutionView's data context through CreateCommandItem and
 * pass the row's own data context as the parameter. The name editor binds to properties of the
 * row's data context, so that item must expose DisplayName, IsEditMode, Main, IsNotInProject and
 * ThisPath.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using DiagramDesigner.UserControls;
using Material.Icons;
using Material.Icons.Avalonia;

namespace DiagramDesigner.Views;

public partial class SolutionView : UserControl
{
    #region Project

    /// <summary>
    /// Project tree item: file icon, editable name and context menu
    /// </summary>
    private Control CreateProjectItem()
    {
        // A transparent background makes the whole row hit-testable, so a right-click anywhere on
        // it opens the menu, not only on the icon or text.
        var grid = new Grid { Background = Brushes.Transparent };
        grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
        grid.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));

        var contextMenu = new ContextMenu();
        grid.ContextMenu = contextMenu;

        contextMenu.Items.Add(CreateCommandItem(Languages.Properties.Resources.ProjectContextFileAsMain, "DataContext.FileSetMainCommand", MaterialIconKind.Home));
        contextMenu.Items.Add(new Separator());
        contextMenu.Items.Add(CreateCommandItem(Languages.Properties.Resources.ProjectContextFolderCut, "DataContext.ItemCutCommand", MaterialIconKind.ContentCut));
        contextMenu.Items.Add(CreateCommandItem(Languages.Properties.Resources.ProjectContextFolderCopy, "DataContext.ItemCopyCommand", MaterialIconKind.ContentCopy));

        var deleteItem = new MenuItem
        {
            Header = Languages.Properties.Resources.ProjectContextFolderDelete,
            Icon = CreateMenuIcon(MaterialIconKind.Delete)
        };
        // Delete and Show use click handlers of this view rather than a bound command.
        deleteItem.Click += FileDeleteCommand_Click;
        contextMenu.Items.Add(deleteItem);

        contextMenu.Items.Add(CreateCommandItem(Languages.Properties.Resources.ProjectContextFolderRename, "DataContext.ItemRenameCommand", MaterialIconKind.RenameBox));
        contextMenu.Items.Add(new Separator());

        var showItem = new MenuItem
        {
            Header = Languages.Properties.Resources.ProjectContextFileShow,
            Icon = CreateMenuIcon(MaterialIconKind.Eye)
        };
        showItem.Click += FileShowCommand_Click;
        contextMenu.Items.Add(showItem);

        var fileIcon = new MaterialIcon
        {
            Width = 20,
            Height = 20,
            VerticalAlignment = VerticalAlignment.Center,
            Kind = MaterialIconKind.FileDocument
        };
        Grid.SetColumn(fileIcon, 0);
        // The brush is taken from an observable of the "BlackBrush" resource, so the icon colour
        // follows that resource if it changes, for example on a theme switch.
        fileIcon.Bind(TemplatedControl.ForegroundProperty, fileIcon.GetResourceObservable("BlackBrush"));
        grid.Children.Add(fileIcon);

        var nameBox = new EditBoxLibrary { VerticalAlignment = VerticalAlignment.Center };
        Grid.SetColumn(nameBox, 1);
        // Two-way bindings let text typed in the box write back to the item and let the box turn
        // edit mode off on the item when editing ends.
        nameBox.Bind(EditBoxLibrary.ValueProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });
        nameBox.Bind(EditBoxLibrary.IsEditingProperty, new Binding("IsEditMode") { Mode = BindingMode.TwoWay });
        nameBox.Bind(EditBoxLibrary.IsBoldProperty, new Binding("Main"));
        nameBox.Bind(EditBoxLibrary.IsNotInProjectProperty, new Binding("IsNotInProject"));
        nameBox.Bind(EditBoxLibrary.ValueToolTipProperty, new Binding("ThisPath"));
        grid.Children.Add(nameBox);

        return grid;
    }

    /// <summary>
    /// Context menu item bound to a command of the solution view's data context
    /// </summary>
    private static MenuItem CreateCommandItem(string header, string commandPath, MaterialIconKind iconKind)
    {
        var item = new MenuItem
        {
            Header = header,
            Icon = CreateMenuIcon(iconKind)
        };
        // The menu opens in a popup outside the view's visual tree, so the command is located by
        // walking up the logical tree (menu, row, tree) to the SolutionView ancestor.
        item.Bind(MenuItem.CommandProperty, new Binding(commandPath)
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(SolutionView), Tree = TreeType.Logical }
        });
        // An empty Binding resolves to the menu item's own inherited DataContext, the row's item,
        // so the command receives the clicked file rather than the view model.
        item.Bind(MenuItem.CommandParameterProperty, new Binding());
        return item;
    }

    #endregion
}
