/*
 * Builds the solution explorer in code: it registers converters and per-item-type tree templates,
 * then creates a multi-select TreeView bound to RootItems with each item's expansion two-way bound
 * to IsExpanded. An icon toolbar sits above the tree in a two-row grid. Most buttons bind a
 * command by name from the DataContext, while delete uses a click handler. A NameScope registers
 * the tree so lookups by its name find it.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.Templates;
using Avalonia.Styling;
using Material.Icons;
using Material.Icons.Avalonia;
using System;

namespace DiagramDesigner.Views
{
    public partial class SolutionView : UserControl
    {
        private const string TreeSolutionStructureName = "TreeSolutionStructure";
        private const string ToolBarButtonClass = "ToolBarIconMini";
        private TreeView TreeSolutionStructure;

        void InitializeComponent()
        {
            Resources.Add("BoolToFontWeightConverter", CreateBoolToFontWeightConverter());
            Resources.Add("ActiveProjectFontWeightConverter", CreateActiveProjectFontWeightConverter());
            Resources.Add("ActiveProjectMatchConverter", CreateActiveProjectMatchConverter());
            DataTemplates.Add(new ChildrenTemplate<ViewModels.SolutionRootItem>(BuildSolutionHeader));
            DataTemplates.Add(new ChildrenTemplate<ViewModels.SolutionProjectItem>(BuildProjectItemTemplate));
            DataTemplates.Add(new ChildrenTemplate<ViewModels.ProjectFolderItem>(BuildFolderItemTemplate));
            DataTemplates.Add(new FuncDataTemplate<ViewModels.ProjectFileItem>((_, _) => CreateProjectItem()));
            DataTemplates.Add(new FuncDataTemplate<ViewModels.ProjectLinkItem>((_, _) => CreateProjectItem()));
            DataTemplates.Add(new ChildrenTemplate<ViewModels.ReferencesFolder>(BuildReferencesItemTemplate));
            DataTemplates.Add(new FuncDataTemplate<ViewModels.ReferencesItem>((_, _) => BuildReferenceItem()));

            var tree = new TreeView
            {
                Name = TreeSolutionStructureName,
                SelectionMode = SelectionMode.Multiple
            };
            TreeSolutionStructure = tree;
            Grid.SetRow(tree, 1);
            tree.Bind(ItemsControl.ItemsSourceProperty, new Binding("RootItems"));
            tree.DoubleTapped += TreeView_DoubleTapped;
            tree.SelectionChanged += TreeView_SelectionChanged;

            var itemStyle = new Style(x => x.OfType<TreeViewItem>());
            itemStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new Binding("IsExpanded") { Mode = BindingMode.TwoWay }));
            itemStyle.Setters.Add(new Setter(Layoutable.VerticalAlignmentProperty, VerticalAlignment.Stretch));
            itemStyle.Setters.Add(new Setter(Layoutable.HorizontalAlignmentProperty, HorizontalAlignment.Stretch));
            tree.Styles.Add(itemStyle);

            var toolBar = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetRow(toolBar, 0);
            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectContextFileAsMain, "FileSetMainCommand", MaterialIconKind.Home));
            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectContextFileAddProject, "FileAddProjectCommand", MaterialIconKind.PlusBox));
            toolBar.Children.Add(CreateVerticalSeparator());
            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectMenuFolderAddNew, "FolderAddNewCommand", MaterialIconKind.NotePlus));
            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectMenuFolderNewFolder, "FolderNewFolderCommand", MaterialIconKind.FolderPlus));
            toolBar.Children.Add(CreateVerticalSeparator());
            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectContextFolderCut, "ItemCutCommand", MaterialIconKind.ContentCut));
            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectContextFolderCopy, "ItemCopyCommand", MaterialIconKind.ContentCopy));
            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectContextFolderPaste, "ItemPasteCommand", MaterialIconKind.ContentPaste));

            var deleteButton = new Button { Content = CreateIcon(MaterialIconKind.Delete) };
            deleteButton.Classes.Add(ToolBarButtonClass);
            ToolTip.SetTip(deleteButton, Languages.Properties.Resources.ProjectContextFolderDelete);
            deleteButton.Click += DeleteSelectedItemsButton_Click;
            toolBar.Children.Add(deleteButton);

            toolBar.Children.Add(CreateToolBarButton(tree, Languages.Properties.Resources.ProjectContextFolderRename, "ItemRenameCommand", MaterialIconKind.TextBoxEdit));

            var grid = new Grid();
            grid.RowDefinitions.Add(new RowDefinition(GridLength.Auto));
            grid.RowDefinitions.Add(new RowDefinition(1, GridUnitType.Star));
            grid.Children.Add(toolBar);
            grid.Children.Add(tree);
            Content = grid;

            var nameScope = new NameScope();
            nameScope.Register(TreeSolutionStructureName, tree);
            NameScope.SetNameScope(this, nameScope);
        }
        /// <summary>
        /// A tree template whose children follow the item's Children binding, so an item pasted or
        /// added into a folder shows when the project tells of a change.
        /// </summary>
        private sealed class ChildrenTemplate<T> : FuncDataTemplate<T>, ITreeDataTemplate
        {
            /// <summary>
            /// The builder ignores the item, so the built control gets its data only through
            /// DataContext.
            /// </summary>
            public ChildrenTemplate(Func<Control> build) : base((_, _) => build()) { }
            public IDisposable BindChildren(AvaloniaObject target, AvaloniaProperty targetProperty, object item) =>
                target.Bind(targetProperty, new Binding("Children") { Source = item });
        }
        private static Button CreateToolBarButton(TreeView tree, string toolTip, string commandName, MaterialIconKind iconKind)
        {
            var button = new Button { Content = CreateIcon(iconKind) };
            button.Classes.Add(ToolBarButtonClass);
            ToolTip.SetTip(button, toolTip);
            button.Bind(Button.CommandProperty, new Binding(commandName));
            // The parameter is the tree's single SelectedItem, not the whole multiple selection.
            button.Bind(Button.CommandParameterProperty, new Binding("SelectedItem") { Source = tree });
            return button;
        }
        private static Separator CreateVerticalSeparator()
        {
            var separator = new Separator();
            separator.Classes.Add("Vertical");
            return separator;
        }
        private static MaterialIcon CreateIcon(MaterialIconKind iconKind)
        {
            // Every toolbar icon is 16 by 16.
            return new MaterialIcon { Kind = iconKind, Width = 16, Height = 16 };
        }
    }
}
