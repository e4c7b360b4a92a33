/*
 * Code-behind for the project panel. It exposes styled properties for the active project, an
 * active flag and a full-path flag. Static helpers find the ProjectView by walking named controls
 * below the ShellView. The zoom handlers forward to the zoom-and-pan control of the workspace view
 * that belongs to the active notebook and designer. Each reference entry is built in code through
 * a data template, and its context menu can open the entry's path through the OS shell or ask
 * before a delete.
 */
using System;
using System.Diagnostics;
using System.IO;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Data.Converters;
using Avalonia.Controls.Platform;
using AvaloniaEdit;
using Avalonia.Platform;
using DiagramDesigner.ViewModels;
using Language = Languages.Properties.Resources;
using DiagramDesigner.Helpers;
using DiagramDesigner.Services;
using Avalonia;
using Avalonia.VisualTree;
using Material.Icons;
using Material.Icons.Avalonia;
using MsBox.Avalonia;
using MsBox.Avalonia.Enums;
using PropertyModels.Extensions;
using FolderOpen = Material.Icons.MaterialIconKind;

namespace DiagramDesigner.Views
{
    public partial class ProjectView : UserControl
    {
        #region Expose Properties

        /// <summary>
        /// StyledProperty for the active project
        /// </summary>
        public static readonly StyledProperty<object> ActiveProjectProperty =
            AvaloniaProperty.Register<ProjectView, object>(nameof(ActiveProject));

        /// <summary>
        /// Gets or sets the active project
        /// </summary>
        public Project.Project? ActiveProject
        {
            // The stored value is typed object, so the getter casts it; a value of any other type
            // than Project throws InvalidCastException here.
            get => (Project.Project)GetValue(ActiveProjectProperty);
            set => SetValue(ActiveProjectProperty, value);
        }

        /// <summary>
        /// Styled Property for Is Active Project
        /// </summary>
        public static readonly StyledProperty<bool> IsActiveProjectProperty =
            AvaloniaProperty.Register<ProjectView, bool>(nameof(IsActiveProject));

        /// <summary>
        /// Gets or sets if is active project
        /// </summary>
        public bool IsActiveProject
        {
            get => (bool)GetValue(IsActiveProjectProperty);
            set => SetValue(IsActiveProjectProperty, value);
        }

        #endregion


        public static readonly StyledProperty<bool> ShowFullPathProperty =
           AvaloniaProperty.Register<ShellView, bool>(nameof(ShowFullPath));

        /// <summary>
        /// Gets or sets the show full path in projectview
        /// </summary>
        public bool ShowFullPath
        {
            get => (bool)GetValue(ShowFullPathProperty);
            set => SetValue(ShowFullPathProperty, value);
        }

        public ProjectView()
        {
            InitializeComponent();
        }

        public static ProjectView GetCurrentProjectView()
        {
            // On desktop the main window is the root; in single-view mode the root is the TopLevel
            // of the main view; any other lifetime throws ApplicationException.
            var topLevel = Application.Current!.ApplicationLifetime
                is IClassicDesktopStyleApplicationLifetime desktop ?
                desktop.MainWindow :

                // We don't use TopLevel.GetTopLevel here as this can incorrectly return an InputElement
                Application.Current.ApplicationLifetime
                    is ISingleViewApplicationLifetime { MainView.VisualRoot: TopLevel tl }
                    ? tl
                    : throw new ApplicationException("Couldnt find the current TopLevel");

            // The root must be a ShellView, or the cast throws; its named ContentControl holds the
            // main layout.
            var mainUserControl =
                ((ShellView)topLevel)
                .FindControl<ContentControl>("MainContentControl");

            // The chain expects the content to be a DockPanel holding a SplitView named
            // RootSplitView, which holds a ProjectView named ProjectView; a different layout makes
            // a cast or lookup fail.
            var projectView =
                    (ProjectView)((DockPanel)mainUserControl.Content!)
                    .FindControl<SplitView>("RootSplitView")
                    .FindControl<ProjectView>("ProjectView");

            return projectView;

        }

        /// <summary>
        /// The caller's control must have a parent whose name scope holds RootSplitView. The parent
        /// is dereferenced without a null check.
        /// </summary>
        public static ProjectView GetProjectView(UserControl userControl)
        {
            var projectView =
                    (ProjectView)userControl
                    .Parent!.FindControl<SplitView>("RootSplitView")
                    .FindControl<ProjectView>("ProjectView");

            return projectView;
        }
        
        public void ZoomToFitCommand(Object sender, RoutedEventArgs e)
        {
            var workspaceView = GetWorkspaceView();
            var zoomAndPanControl = workspaceView.ZoomAndPanControl;
            // The work is delegated to the zoom-and-pan control of the workspace view that is
            // currently selected.
            zoomAndPanControl.ScaleToFit();
        }

        public void ZoomToFill(Object sender, RoutedEventArgs e)
        {
            var workspaceView = GetWorkspaceView();
            var zoomAndPanControl = workspaceView.ZoomAndPanControl;
            zoomAndPanControl.ScaleToFill();
        }

        public void Zoom1to1Command(Object sender, RoutedEventArgs e)
        {
            var workspaceView = GetWorkspaceView();
            var zoomAndPanControl = workspaceView.ZoomAndPanControl;
            // Unlike the fit and fill handlers, this one turns off AutoFitWithPadding and Stretch
            // before calling Zoom100. Those two settings stay off afterwards.
            zoomAndPanControl.AutoFitWithPadding = false;
            zoomAndPanControl.Stretch = false;
            zoomAndPanControl.Zoom100();
        }

        public WorkspaceView GetWorkspaceView()
        {
            // The view is found by two indexes. For example, ActiveNoteBookIndex 0 and
            // ActiveDesignerIndex 2 give the third editor of the first notebook. An index out of
            // range throws, and a view that is not a WorkspaceView fails the cast.
            var targetTabView =
                     ProjectViewModel.Notebooks[ProjectViewModel.ActiveNoteBookIndex]
                     .Editors[ProjectViewModel.ActiveDesignerIndex].View;
            return ((WorkspaceView)targetTabView);
        }
        
        #region Reference

        /// <summary>
        ///  File system dir reference show command
        /// </summary>
        public void ReferenceShowCommand_Click(Object sender, RoutedEventArgs e)
        {
            // The clicked control carries the Reference as its DataContext, so no lookup by name
            // or path is needed.
            var imgBtn = (Control)e.Source!;
            var selRef = (Reference)imgBtn.DataContext!;

            try
            {
                // With UseShellExecute the path goes to the OS shell, so a folder or a file opens
                // in its default handler and not as an executable.
                var psi = new ProcessStartInfo
                {
                    FileName = selRef.DirAndFileName,
                    UseShellExecute = true
                };
                Process.Start(psi);

            }
            catch (Exception)
            {
                // Any failure to start the process shows this error box. ShowAsync is discarded,
                // so the handler returns without waiting for the user.
                _ = MessageBoxManager
                .GetMessageBoxStandard(Languages.Properties.Resources.Error,
                    Languages.Properties.Resources.ErrorFileOrDirectoryNotFound,
                    ButtonEnum.Ok, MsBox.Avalonia.Enums.Icon.Error, null, null, WindowStartupLocation.CenterOwner).ShowAsync();
            }
        }

        /// <summary>
        /// Folder delete command (Including all files and subfolders in it!)
        /// </summary>
        public void ReferenceDeleteCommand_Click(Object sender, RoutedEventArgs e)
        {
            var imgBtn = (Control)e.Source!;
            var selRef = (Reference)imgBtn.DataContext!;

            // The confirmation dialog is not awaited. The user's choice is read in the
            // continuation after the dialog closes, while the click handler has already returned.
            _ = MessageBoxManager
                .GetMessageBoxStandard(Language.Information,
                Language.DeleteFolder,
                ButtonEnum.OkCancel, MsBox.Avalonia.Enums.Icon.Info, null, null, WindowStartupLocation.CenterOwner)
                .ShowAsync()
                .ContinueWith(result =>
                {
                    if (result.Result == ButtonResult.Ok)
                    {
                    }
                });
        }

        #endregion

        #region Reference Item Template

        /// <summary>
        /// Icon kinds for the context-menu entries, given as numeric enum values.
        /// </summary>
        private const MaterialIconKind ReferenceDeleteIconKind = (MaterialIconKind)2371;
        private const MaterialIconKind ReferenceShowIconKind = (MaterialIconKind)2727;

        /// <summary>
        /// Item template of a reference entry in the project view
        /// </summary>
        public IDataTemplate CreateReferenceItemTemplate()
        {
            // Both template arguments are ignored. Each reference item gets a new control tree,
            // and its bindings resolve against the Reference that the items control sets as
            // DataContext.
            return new FuncDataTemplate<Reference>((_, _) => BuildReferenceItem());
        }

        private Control BuildReferenceItem()
        {
            var grid = new Grid
            {
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Background = Brushes.Transparent
            };
            // Tag receives the DataContext of the nearest ProjectView ancestor. Each item can then
            // reach the view's context as well as its own Reference.
            grid.Bind(Control.TagProperty, new Binding(nameof(DataContext))
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                {
                    AncestorType = typeof(ProjectView)
                }
            });
            // Column 0 sizes to the icon, and column 1 takes the remaining width for the name.
            grid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Auto));
            grid.ColumnDefinitions.Add(new ColumnDefinition(1, GridUnitType.Star));

            var deleteItem = new MenuItem
            {
                Header = Language.ProjectContextFolderDelete,
                Icon = new MaterialIcon
                {
                    Kind = ReferenceDeleteIconKind,
                    Width = 16,
                    Margin = new Thickness(4, 4, 4, 4)
                }
            };
            // The handlers read the Reference from the clicked menu item's DataContext, which the
            // menu inherits from the grid it is attached to.
            deleteItem.Click += ReferenceDeleteCommand_Click;

            var showItem = new MenuItem
            {
                Header = Language.ProjectContextFileShow,
                Icon = new MaterialIcon
                {
                    Kind = ReferenceShowIconKind,
                    Width = 16,
                    Margin = new Thickness(4, 4, 4, 4)
                }
            };
            showItem.Click += ReferenceShowCommand_Click;

            // The menu belongs to the grid, and the grid has a transparent background. A
            // right-click anywhere on the row, including the empty parts, therefore opens it.
            var contextMenu = new ContextMenu();
            contextMenu.Items.Add(deleteItem);
            contextMenu.Items.Add(new Separator());
            contextMenu.Items.Add(showItem);
            grid.ContextMenu = contextMenu;

            // The icon asset is opened and decoded into a new Bitmap for every item built.
            var image = new Image
            {
                Source = new Bitmap(AssetLoader.Open(new Uri("avares://diagram-designer/Resources/Images/ReferencesItem.png"))),
                Height = 20,
                Width = 20,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            };
            Grid.SetColumn(image, 0);
            grid.Children.Add(image);

            var textBlock = new TextBlock
            {
                Margin = new Thickness(7, 0, 7, 0),
                VerticalAlignment = VerticalAlignment.Center
            };
            textBlock.Bind(TextBlock.TextProperty, new Binding("Name", BindingMode.OneWay));
            // IsActive becomes a font weight through a converter looked up in this view's
            // resources when the item is built. If the lookup finds nothing, the binding has no
            // converter.
            textBlock.Bind(TextBlock.FontWeightProperty, new Binding("IsActive")
            {
                Converter = (IValueConverter?)this.FindResource("BoolToFontWeightConverter")
            });
            // A dynamic resource binding keeps the text colour in step when the BlackBrush
            // resource changes, for example on a theme switch.
            textBlock.Bind(TextBlock.ForegroundProperty, new DynamicResourceExtension("BlackBrush"));
            // The tooltip shows the full path, while the visible text shows only the name.
            textBlock.Bind(ToolTip.TipProperty, new Binding("DirAndFileName", BindingMode.OneWay));
            Grid.SetColumn(textBlock, 1);
            grid.Children.Add(textBlock);

            return grid;
        }

        #endregion


    }

}
