/*
 * Builds, in code, the visual for one project row in the solution tree. Each row is a two-column
 * grid with a context menu of folder, clipboard and project commands, a check icon, and the
 * project's display name. Menu entries come from a shared factory that attaches an icon and a
 * click handler. The icon's visibility and the name's font weight come from multi-bindings that
 * pair the row's Project with the ActiveProject of the enclosing SolutionView's data context. Both
 * values pass to converters looked up by resource key, so those resources must resolve from this
 * control when the template is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media.Immutable;
using Avalonia.Threading;
using DiagramDesigner.ViewModels;
using Material.Icons;
using Material.Icons.Avalonia;
using PropertyModels.Extensions;
using System;
using System.IO;
using Path = System.IO.Path;

namespace DiagramDesigner.Views
{
    public partial class SolutionView : UserControl
    {

        /// <summary>
        /// Each call creates a new grid, menu and set of bindings, so no rows share state.
        /// </summary>
        private Control BuildProjectItemTemplate()
        {
            // A fully transparent brush, unlike a null background, makes the whole row
            // hit-testable, so a right-click on empty space still opens the context menu.
            var grid = new Grid
            {
                Background = new ImmutableSolidColorBrush(0x00FFFFFFu),
            };
            // The fixed 20-pixel column matches the 20-pixel icon, and the star column gives the
            // name all remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(20, GridUnitType.Pixel)));
            grid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(1, GridUnitType.Star)));

            // This submenu holds three separated groups: new or existing files, new or existing
            // folders, then file and URL links.
            var addMenu = new MenuItem { Header = Languages.Properties.Resources.ProjectContextFolderAdd };
            addMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderAddNew, FolderAddNewCommand_Click, MaterialIconKind.PlusBox));
            addMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderAddExists, FolderAddExistsCommand_Click, MaterialIconKind.ScriptText));
            addMenu.Items.Add(new Separator());
            addMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderNewFolder, FolderNewFolderCommand_Click, MaterialIconKind.FolderPlus));
            addMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderAddFolderExists, FolderAddFolderExistsCommand_Click, MaterialIconKind.FolderOpen));
            addMenu.Items.Add(new Separator());
            addMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderAddLinkExists, FolderAddLinkExistsCommand_Click, MaterialIconKind.LinkVariant));
            addMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderAddUrlLinkExists, FolderAddUrlLinkExistsCommand_Click, MaterialIconKind.Web));

            // Items appear in the order they are added, and separators split the menu into groups
            // of related commands.
            var contextMenu = new ContextMenu();
            contextMenu.Items.Add(addMenu);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ImportAllFromFolder, ImportAllFromCommand_Click, MaterialIconKind.Import));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.CorrectPathLinks, CorrectPathLinksCommand_Click, MaterialIconKind.Rename));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderCut, ProjectItemCutCommand_Click, MaterialIconKind.ContentCut));
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderCopy, ProjectItemCopyCommand_Click, MaterialIconKind.ContentCopy));
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderPaste, ProjectItemPasteCommand_Click, MaterialIconKind.ContentPaste));
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderDelete, ProjectItemDeleteCommand_Click, MaterialIconKind.Delete));
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderRename, ProjectItemRenameCommand_Click, MaterialIconKind.RenameBox));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectContextFolderShow, FolderShowCommand_Click, MaterialIconKind.Eye));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.RemoveUnusedDiagram, RemoveUnusedDiagramCommand_Click, MaterialIconKind.DeleteSweep));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.ProjectProperties, ProjectPropertiesCommand_Click, MaterialIconKind.Information));
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.SetActiveProjectMenu, SetActiveProjectCommand_Click, MaterialIconKind.Star));
            contextMenu.Items.Add(CreateMenuItem(Languages.Properties.Resources.RemoveProjectFromSolutionMenu, RemoveProjectFromSolutionCommand_Click, MaterialIconKind.DeleteOutline));
            grid.ContextMenu = contextMenu;

            var activeIcon = new MaterialIcon
            {
                Width = 20,
                Height = 20,
                VerticalAlignment = VerticalAlignment.Center,
                Foreground = new ImmutableSolidColorBrush(0xFF1BA1DBu),
                Kind = MaterialIconKind.CheckBold,
            };
            Grid.SetColumn(activeIcon, 0);
            // The converter receives the row's Project first and the view's ActiveProject second,
            // and its result decides whether the check mark shows.
            activeIcon.Bind(Visual.IsVisibleProperty, CreateActiveProjectBinding("ActiveProjectMatchConverter"));
            grid.Children.Add(activeIcon);

            var nameText = new TextBlock
            {
                Margin = new Thickness(7, 0, 7, 0),
                VerticalAlignment = VerticalAlignment.Center,
            };
            Grid.SetColumn(nameText, 1);
            // DisplayName is read from the row's own data context, not from the SolutionView.
            nameText.Bind(TextBlock.TextProperty, new Binding("DisplayName"));
            // A dynamic resource lets the foreground follow later changes to the BlackBrush
            // resource without rebuilding the row.
            nameText.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("BlackBrush"));
            // The font weight uses the same Project and ActiveProject pair as the icon, through a
            // different converter.
            nameText.Bind(TextBlock.FontWeightProperty, CreateActiveProjectBinding("ActiveProjectFontWeightConverter"));
            grid.Children.Add(nameText);

            return grid;
        }

        /// <summary>
        /// Static helper that wires the handler straight to Click rather than through a command,
        /// with a 16-pixel icon and a 4-pixel margin.
        /// </summary>
        private static MenuItem CreateMenuItem(object header, EventHandler<RoutedEventArgs> click, MaterialIconKind iconKind)
        {
            var item = new MenuItem
            {
                Header = header,
                Icon = new MaterialIcon
                {
                    Kind = iconKind,
                    Width = 16,
                    Margin = new Thickness(4),
                },
            };
            item.Click += click;
            return item;
        }

        /// <summary>
        /// The cast throws if the resource found under converterKey is not an IMultiValueConverter.
        /// </summary>
        private MultiBinding CreateActiveProjectBinding(string converterKey)
        {
            var binding = new MultiBinding
            {
                Converter = (IMultiValueConverter)this.FindResource(converterKey),
            };
            // The first value is the row's Project, resolved against the row's data context.
            binding.Bindings.Add(new Binding("Project"));
            // The second value walks up to the nearest SolutionView ancestor and reads
            // ActiveProject from its DataContext, so it resolves only once the row sits inside
            // that view.
            binding.Bindings.Add(new Binding("DataContext.ActiveProject")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(SolutionView),
                },
            });
            return binding;
        }
    }
}
