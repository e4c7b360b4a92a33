/*
 * Builds, in code, the visual for one folder node of the project tree: a two-column grid holding
 * an orange folder icon and an editable name box, with a right-click menu of folder actions. The
 * grid inherits the folder item as its data context, so the name box's bindings resolve against
 * that item, while its Tag is bound to the data context of the enclosing ProjectView. Every menu
 * entry is made through CreateFolderMenuItem, which pairs a localized header and an icon with a
 * click handler of this class.
 */
using Avalonia.Controls;
using System;
using Avalonia.Interactivity;
using System.IO;
using DiagramDesigner.Controls;
using Helpers;
using Avalonia.Threading;
using DiagramDesigner.Views;
using Newtonsoft.Json;
using Languages.Properties;
using Avalonia.Controls.Shapes;
using Avalonia;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Material.Icons;
using Material.Icons.Avalonia;
using DiagramDesigner.UserControls;

namespace DiagramDesigner.Views
{
    /// <summary>
    /// Панель проект.
    /// </summary>
    public partial class ProjectView : UserControl
    {
        /// <summary>
        /// Создаёт элемент папки проекта с контекстным меню.
        /// </summary>
        private Control BuildFolderItem()
        {
            // The brush's alpha is zero, so it draws nothing. Unlike a null background, it makes
            // the whole grid area hit-testable, so a right-click on empty space beside the name
            // still opens the context menu.
            var grid = new Grid
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu)
            };
            // The binding searches up the tree for the nearest ProjectView and copies its
            // DataContext into Tag. Until the grid is attached under a ProjectView, the lookup
            // finds no ancestor and Tag stays unset.
            grid.Bind(TagProperty, new Binding(nameof(DataContext))
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor) { AncestorType = typeof(ProjectView) }
            });
            // Column 0 sizes itself to the 20-pixel icon, and column 1 takes all remaining width
            // so the stretched name box fills the rest of the row.
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            grid.ColumnDefinitions.Add(new ColumnDefinition(1d, GridUnitType.Star));

            // This submenu gathers the ways to add content to the folder. Separators split it into
            // three groups: new or existing files, then folders, then file and web links.
            var addItem = new MenuItem { Header = Languages.Properties.Resources.ProjectContextFolderAdd };
            addItem.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderAddNew, MaterialIconKind.NewBox, FolderAddNewCommand_Click));
            addItem.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderAddExists, MaterialIconKind.PlusBox, FolderAddExistsCommand_Click));
            addItem.Items.Add(new Separator());
            addItem.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderNewFolder, MaterialIconKind.FolderPlus, FolderNewFolderCommand_Click));
            addItem.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderAddFolderExists, MaterialIconKind.Folder, FolderAddFolderExistsCommand_Click));
            addItem.Items.Add(new Separator());
            addItem.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderAddLinkExists, MaterialIconKind.Link, FolderAddLinkExistsCommand_Click));
            addItem.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderAddUrlLinkExists, MaterialIconKind.Web, FolderAddUrlLinkExistsCommand_Click));

            // A fresh menu and fresh handler subscriptions are created on every call, so each
            // built folder row owns its own ContextMenu instance.
            var contextMenu = new ContextMenu();
            contextMenu.Items.Add(addItem);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ImportAllFromFolder, MaterialIconKind.Import, ImportAllFromCommand_Click));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.CorrectPathLinks, MaterialIconKind.Pencil, CorrectPathLinksCommand_Click));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderCut, MaterialIconKind.ContentCut, FolderCutCommand_Click));
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderCopy, MaterialIconKind.ContentCopy, FolderCopyCommand_Click));
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderPaste, MaterialIconKind.ContentPaste, FolderPasteCommand_Click));
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderDelete, MaterialIconKind.Delete, FolderDeleteCommand_Click));
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderRename, MaterialIconKind.PencilBox, FolderRenameCommand_Click));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectContextFolderShow, MaterialIconKind.Eye, FolderShowCommand_Click));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.RemoveUnusedDiagram, MaterialIconKind.DeleteSweep, RemoveUnusedDiagramCommand_Click));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateFolderMenuItem(Languages.Properties.Resources.ProjectProperties, MaterialIconKind.Information, ProjectPropertiesCommand_Click));
            grid.ContextMenu = contextMenu;

            var folderIcon = new MaterialIcon
            {
                Width = 20d,
                Height = 20d,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = new ImmutableSolidColorBrush(Colors.Orange),
                Kind = MaterialIconKind.Folder
            };
            Grid.SetColumn(folderIcon, 0);
            grid.Children.Add(folderIcon);

            // Its binding paths are relative to the inherited data context, which is the folder
            // item rather than the ProjectView.
            var editBox = new EditBoxLibrary
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };
            // Two-way mode lets changes flow both ways. Value writes back to DisplayName,
            // IsEditing writes back to IsEditMode, and changes on the item update the box.
            editBox.Bind(EditBoxLibrary.ValueProperty, new Binding("DisplayName") { Mode = BindingMode.TwoWay });
            editBox.Bind(EditBoxLibrary.IsEditingProperty, new Binding("IsEditMode") { Mode = BindingMode.TwoWay });
            // This binding is one-way, so the tooltip only reflects the item's ThisPath.
            editBox.Bind(EditBoxLibrary.ValueToolTipProperty, new Binding("ThisPath"));
            Grid.SetColumn(editBox, 1);
            grid.Children.Add(editBox);

            return grid;
        }

        /// <summary>
        /// Создаёт пункт контекстного меню папки.
        /// </summary>
        private static MenuItem CreateFolderMenuItem(string header, MaterialIconKind kind, EventHandler<RoutedEventArgs> click)
        {
            // Only the icon's width is fixed, at 16. A margin of 4 on each side gives it 16 + 4 +
            // 4 = 24 pixels of horizontal room.
            var item = new MenuItem
            {
                Header = header,
                Icon = new MaterialIcon { Kind = kind, Width = 16d, Margin = new Thickness(4d) }
            };
            // The handler is attached straight to the Click event, not through a command, so each
            // click calls the given method with this menu item as the sender.
            item.Click += click;
            return item;
        }
    }
}
