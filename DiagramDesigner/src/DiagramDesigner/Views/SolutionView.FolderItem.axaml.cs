/*
 * Builds, in code, the row shown for a folder entry in the solution tree: a folder icon beside an
 * editable name, plus a right-click menu. BuildFolderItemTemplate assembles the grid and menu from
 * three static helpers. CreateCommandMenuItem binds an item to a command on the enclosing view's
 * DataContext, and CreateClickMenuItem wires an item to a click handler on this view. Both take
 * their icons from CreateMenuIcon. The row's own DataContext, the folder entry, supplies the name,
 * edit state and tooltip, and is the parameter of every bound command.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Platform.Storage;
using DiagramDesigner.UserControls;
using Material.Icons;
using Material.Icons.Avalonia;
using Newtonsoft.Json;
using PropertyModels.ComponentModel;
using SkiaSharp;
using System;

namespace DiagramDesigner.Views
{
    public partial class SolutionView : UserControl
    {
        /// <summary>
        /// Each kind is a raw enum value cast to MaterialIconKind, so the icon shown is whichever
        /// enum member has that underlying number. FolderIconKind serves both a menu item and the
        /// row's own icon.
        /// </summary>
        private static readonly MaterialIconKind AddNewIconKind = (MaterialIconKind)4840;
        private static readonly MaterialIconKind AddExistsIconKind = (MaterialIconKind)5340;
        private static readonly MaterialIconKind NewFolderIconKind = (MaterialIconKind)3191;
        private static readonly MaterialIconKind FolderIconKind = (MaterialIconKind)3119;
        private static readonly MaterialIconKind LinkIconKind = (MaterialIconKind)4300;
        private static readonly MaterialIconKind UrlLinkIconKind = (MaterialIconKind)7311;
        private static readonly MaterialIconKind ImportIconKind = (MaterialIconKind)3960;
        private static readonly MaterialIconKind CorrectPathLinksIconKind = (MaterialIconKind)5169;
        private static readonly MaterialIconKind CutIconKind = (MaterialIconKind)2100;
        private static readonly MaterialIconKind CopyIconKind = (MaterialIconKind)2099;
        private static readonly MaterialIconKind PasteIconKind = (MaterialIconKind)2102;
        private static readonly MaterialIconKind DeleteIconKind = (MaterialIconKind)2371;
        private static readonly MaterialIconKind RenameIconKind = (MaterialIconKind)5170;
        private static readonly MaterialIconKind ShowIconKind = (MaterialIconKind)2727;
        private static readonly MaterialIconKind RemoveUnusedIconKind = (MaterialIconKind)2388;
        private static readonly MaterialIconKind PropertiesIconKind = (MaterialIconKind)3979;

        /// <summary>
        /// Returns a new grid and context menu on each call, so rows built from it never share
        /// controls or menus. Commands come from the view's DataContext, while names and edit state
        /// come from the row's.
        /// </summary>
        private Control BuildFolderItemTemplate()
        {
            // A transparent brush rather than no background keeps the empty part of the row
            // hit-testable in Avalonia, so a right-click anywhere on the row still reaches the
            // grid and opens its menu. The alpha of 0 hides the white.
            var grid = new Grid
            {
                Background = new ImmutableSolidColorBrush(Color.FromArgb(0x00, 0xFF, 0xFF, 0xFF))
            };
            // Column 0 sizes to the 20-pixel icon and column 1 takes the rest of the width, so the
            // stretched name box fills whatever the icon leaves.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0d, GridUnitType.Auto) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });

            var contextMenu = new ContextMenu();
            grid.ContextMenu = contextMenu;

            // The Add submenu mixes the two item kinds: new item and new folder run view-model
            // commands, while adding existing items, folders and links runs click handlers on this
            // view.
            var addItem = new MenuItem { Header = Languages.Properties.Resources.ProjectContextFolderAdd };
            addItem.Items.Add(CreateCommandMenuItem(Languages.Properties.Resources.ProjectContextFolderAddNew, "DataContext.FolderAddNewCommand", AddNewIconKind));
            addItem.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.ProjectContextFolderAddExists, FolderAddExistsCommand_Click, AddExistsIconKind));
            addItem.Items.Add(new Separator());
            addItem.Items.Add(CreateCommandMenuItem(Languages.Properties.Resources.ProjectContextFolderNewFolder, "DataContext.FolderNewFolderCommand", NewFolderIconKind));
            addItem.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.ProjectContextFolderAddFolderExists, FolderAddFolderExistsCommand_Click, FolderIconKind));
            addItem.Items.Add(new Separator());
            addItem.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.ProjectContextFolderAddLinkExists, FolderAddLinkExistsCommand_Click, LinkIconKind));
            addItem.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.ProjectContextFolderAddUrlLinkExists, FolderAddUrlLinkExistsCommand_Click, UrlLinkIconKind));
            contextMenu.Items.Add(addItem);

            contextMenu.Items.Add(new Separator());
            // The top-level items that follow also alternate between handler and command kinds;
            // the separators only group them visually.
            contextMenu.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.ImportAllFromFolder, ImportAllFromCommand_Click, ImportIconKind));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.CorrectPathLinks, CorrectPathLinksCommand_Click, CorrectPathLinksIconKind));
            contextMenu.Items.Add(new Separator());
            // Cut, copy, paste, delete and rename all go through the view model's item commands
            // with this folder entry as parameter. If a command reports it cannot execute,
            // Avalonia disables its menu item.
            contextMenu.Items.Add(CreateCommandMenuItem(Languages.Properties.Resources.ProjectContextFolderCut, "DataContext.ItemCutCommand", CutIconKind));
            contextMenu.Items.Add(CreateCommandMenuItem(Languages.Properties.Resources.ProjectContextFolderCopy, "DataContext.ItemCopyCommand", CopyIconKind));
            contextMenu.Items.Add(CreateCommandMenuItem(Languages.Properties.Resources.ProjectContextFolderPaste, "DataContext.ItemPasteCommand", PasteIconKind));
            contextMenu.Items.Add(CreateCommandMenuItem(Languages.Properties.Resources.ProjectContextFolderDelete, "DataContext.ItemDeleteCommand", DeleteIconKind));
            contextMenu.Items.Add(CreateCommandMenuItem(Languages.Properties.Resources.ProjectContextFolderRename, "DataContext.ItemRenameCommand", RenameIconKind));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.ProjectContextFolderShow, FolderShowCommand_Click, ShowIconKind));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.RemoveUnusedDiagram, RemoveUnusedDiagramCommand_Click, RemoveUnusedIconKind));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateClickMenuItem(Languages.Properties.Resources.ProjectProperties, ProjectPropertiesCommand_Click, PropertiesIconKind));

            var folderIcon = new MaterialIcon
            {
                Width = 20d,
                Height = 20d,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = new ImmutableSolidColorBrush(Colors.Goldenrod),
                Kind = FolderIconKind
            };
            Grid.SetColumn(folderIcon, 0);
            grid.Children.Add(folderIcon);

            // Typing into the box writes back to DisplayName through the two-way binding.
            // IsEditingProperty is also two-way, so either the box or the folder entry can switch
            // editing on or off.
            var nameBox = new EditBoxLibrary();
            Grid.SetColumn(nameBox, 1);
            nameBox.Bind(EditBoxLibrary.ValueProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });
            nameBox.Bind(EditBoxLibrary.IsEditingProperty, new Binding("IsEditMode") { Mode = BindingMode.TwoWay });
            // One-way by default: the tooltip follows ThisPath but never writes to it.
            nameBox.Bind(EditBoxLibrary.ValueToolTipProperty, new Binding("ThisPath"));
            nameBox.VerticalAlignment = VerticalAlignment.Center;
            nameBox.HorizontalAlignment = HorizontalAlignment.Stretch;
            grid.Children.Add(nameBox);

            return grid;
        }

        /// <summary>
        /// Header and icon are fixed when the item is built; only the command and its parameter are
        /// resolved through bindings once the item is attached.
        /// </summary>
        private static MenuItem CreateCommandMenuItem(string header, string commandPath, MaterialIconKind iconKind)
        {
            var item = new MenuItem { Header = header };
            // Commands are found by walking up the logical tree (the menu's popup is outside the
            // view's visual tree) to the enclosing SolutionView, so every path here must be a
            // command on the view's DataContext. A path with no match leaves the item with no
            // command.
            item.Bind(MenuItem.CommandProperty, new Binding(commandPath)
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(SolutionView),
                    Tree = TreeType.Logical
                }
            });
            // An empty binding hands over the item's current DataContext, the folder entry the
            // menu belongs to. This tells the view-level command which entry to act on.
            item.Bind(MenuItem.CommandParameterProperty, new Binding());
            item.Icon = CreateMenuIcon(iconKind);
            return item;
        }

        /// <summary>
        /// No command is bound, so nothing from the view model enables or disables these items. The
        /// handler alone decides what happens and must find the target entry itself.
        /// </summary>
        private static MenuItem CreateClickMenuItem(string header, EventHandler<RoutedEventArgs> handler, MaterialIconKind iconKind)
        {
            var item = new MenuItem { Header = header };
            item.Click += handler;
            item.Icon = CreateMenuIcon(iconKind);
            return item;
        }

        /// <summary>
        /// The 4-pixel margin on each side gives the 16-pixel icon a 24-pixel footprint (16 + 4 +
        /// 4) in the menu's icon column.
        /// </summary>
        private static MaterialIcon CreateMenuIcon(MaterialIconKind kind)
        {
            return new MaterialIcon
            {
                Kind = kind,
                Width = 16d,
                Margin = new Thickness(4d, 4d, 4d, 4d)
            };
        }
    }
}
