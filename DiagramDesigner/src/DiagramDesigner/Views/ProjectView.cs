/*
 * Builds the project panel in code: a two-row grid with a toolbar of icon buttons above a tree of
 * folders, files, links and references. Templates chosen by item type render each node, and tree
 * templates expose Children or Items as sub-nodes. Buttons bind commands by name from the view's
 * DataContext and pass the tree's selected item, while a style keeps each node's expanded and
 * selected state in two-way sync with its item.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using DiagramDesigner.ViewModels;
using Material.Icons;
using Material.Icons.Avalonia;
using Strings = Languages.Properties.Resources;

namespace DiagramDesigner.Views;

public partial class ProjectView : UserControl
{
    /// <summary>
    /// The tree is registered in the name scope under this name, so lookups by name find it.
    /// </summary>
    private const string TreeName = "TreeProjectStructure";

    /// <summary>
    /// The name scope is completed only after the tree is registered and attached to this control.
    /// </summary>
    private void InitializeComponent()
    {
        var nameScope = new NameScope();

        Resources.Add("BoolToFontWeightConverter", BuildFontWeightConverter());

        DataTemplates.Add(new FuncTreeDataTemplate<ProjectFolderItem>((_, _) => BuildFolderItem(), item => item.Children));
        DataTemplates.Add(new FuncDataTemplate<ProjectFileItem>((_, _) => CreateProjectItemView()));
        DataTemplates.Add(new FuncDataTemplate<ProjectLinkItem>((_, _) => BuildUrlLinkItem()));
        DataTemplates.Add(new FuncTreeDataTemplate<ReferencesFolder>((_, _) => BuildReferencesItem(), item => item.Items));
        DataTemplates.Add(new FuncDataTemplate<ReferencesItem>((_, _) => BuildReferenceItem()));

        var grid = new Grid();
        grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
        grid.RowDefinitions.Add(new RowDefinition(1d, GridUnitType.Star));

        var tree = new TreeView { Name = TreeName };
        nameScope.Register(TreeName, tree);
        TreeProjectStructure = tree;

        var toolBar = new StackPanel { Orientation = Orientation.Horizontal };
        Grid.SetRow(toolBar, 0);
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectContextFileAsMain, "FileSetMainCommand", MaterialIconKind.Home));
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectContextFileAddProject, "FileAddProjectCommand", MaterialIconKind.PlusBox));
        toolBar.Children.Add(CreateVerticalSeparator());
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectMenuFolderAddNew, "FolderAddNewCommand", MaterialIconKind.NotePlus));
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectMenuFolderNewFolder, "FolderNewFolderCommand", MaterialIconKind.FolderPlus));
        toolBar.Children.Add(CreateVerticalSeparator());
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectContextFolderCut, "ItemCutCommand", MaterialIconKind.ContentCut));
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectContextFolderCopy, "ItemCopyCommand", MaterialIconKind.ContentCopy));
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectContextFolderPaste, "ItemPasteCommand", MaterialIconKind.ContentPaste));
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectContextFolderDelete, "ItemDeleteCommand", MaterialIconKind.Delete));
        toolBar.Children.Add(CreateToolBarButton(tree, Strings.ProjectContextFolderRename, "ItemRenameCommand", MaterialIconKind.RenameBox));
        grid.Children.Add(toolBar);

        tree.Bind(ItemsControl.ItemsSourceProperty, new Binding("Children"));
        DragDrop.SetAllowDrop(tree, true);
        tree.DoubleTapped += TreeView_DoubleTapped;
        ScrollViewer.SetAllowAutoHide(tree, false);
        Grid.SetRow(tree, 1);
        tree.Styles.Add(new Style(selector => selector.OfType<TreeViewItem>())
        {
            Setters =
            {
                new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay }),
                new Setter(TreeViewItem.IsSelectedProperty, new Binding("IsSelected") { Mode = BindingMode.TwoWay }),
                new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch),
                new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch),
            }
        });
        grid.Children.Add(tree);

        Content = grid;

        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }

    /// <summary>
    /// Takes the tree so the button's parameter can follow its selection; the tooltip, command name
    /// and icon come from the caller.
    /// </summary>
    private static Button CreateToolBarButton(TreeView tree, string toolTip, string commandPath, MaterialIconKind iconKind)
    {
        var button = new Button();
        button.Classes.Add("ToolBarIconMini");
        ToolTip.SetTip(button, toolTip);
        // The command path resolves against the inherited DataContext, not the tree.
        button.Bind(Button.CommandProperty, new Binding(commandPath));
        // The command parameter is bound to the tree's SelectedItem, so every toolbar command
        // receives the selected entry, which is null when nothing is selected.
        button.Bind(Button.CommandParameterProperty, new Binding(nameof(TreeView.SelectedItem)) { Source = tree });
        // A fixed 16 by 16 icon keeps every toolbar button the same size whatever icon kind is
        // passed.
        button.Content = new MaterialIcon
        {
            Kind = iconKind,
            Width = 16d,
            Height = 16d
        };
        return button;
    }

    private static Separator CreateVerticalSeparator()
    {
        var separator = new Separator();
        separator.Classes.Add("Vertical");
        return separator;
    }
}
