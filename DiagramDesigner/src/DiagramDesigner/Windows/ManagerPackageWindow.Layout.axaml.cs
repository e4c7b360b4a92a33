/*
 * Builds the package manager window's whole visual tree in code: InitializeComponent sets the
 * window properties, docks a settings button at the top and fills a grid with three tabs and a
 * status line. Each tab builder reuses the same small helpers, which make icon buttons, toolbars,
 * themed header groups and read-only data grids whose rows bind to named collections on the
 * DataContext. Created controls are kept in fields so other members of the class can reach them,
 * and click, double-tap and pointer handlers are attached as each control is built. Colours come
 * from theme resources through dynamic bindings, so they follow resource changes.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Controls.Templates;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Platform;
using DiagramDesigner.Controls;
using Languages.Properties;
using LightInject;
using Material.Icons;
using Material.Icons.Avalonia;
using Newtonsoft.Json;
using System;
using LumenWorks.Framework.IO.Csv;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using Avalonia.Data;
using PowerShellHost;
using Avalonia.Media;
using System.IO.Compression;
using System.Text.Json;
using System.ComponentModel;
using Res = Languages.Properties.Resources;

#pragma warning disable CS1998

using DiagramDesigner.Converters;
namespace DiagramDesigner.Windows;

public partial class ManagerPackageWindow : Window
{
    /// <summary>
    /// These fields are filled while the tab builders run, so they stay null until
    /// InitializeComponent has finished; handlers and other members read the controls through them.
    /// </summary>
    private Button mainmenu_edit_setting;
    private Button tool_localpackages_add;
    private Button tool_localpackages_remove;
    private Button tool_localpackages_importfile;
    private Button tool_localpackages_exportfile;
    private SplitButton tool_localpackages_refresh;
    private Button tool_localpackages_refreshfolder;
    private DataGrid data_localpackages;
    private Button tool_blockslocalpackages_remove;
    private Button tool_blockslocalpackages_importfile;
    private Button tool_blockslocalpackages_exportfile;
    private Button tool_blockslocalpackages_importproject;
    private DataGrid data_blockslocalpackages;
    private TextBox text_MyBlocksBackupPath;
    private Button but_MyBlocksBackupPath;
    private Button tool_packages_refresh;
    private Button tool_packages_addpackage;
    private Button tool_packages_install;
    private Button tool_packages_uninstall;
    private Button tool_packages_publish;
    private DataGrid data_packages;
    private Button tool_versions_delete;
    private Button tool_versions_exportfile;
    private Button tool_versions_setcurrent;
    private DataGrid data_versions;
    private TextBox text_DirectoriesLocalPackages;
    private TextBlock mainstatus_label;

    /// <summary>
    /// Steps run in a fixed order: the converter resource is registered before any tab is built,
    /// and each tab builder assigns its own fields as it creates them.
    /// </summary>
    private void InitializeComponent()
    {
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://diagram-designer/Assets/mainicon.ico")));
        Title = Res.ManagerPackage;
        Height = 600;
        Width = 1200;
        Resources.Add("BoolToForegroundConverter", new BoolToForegroundConverter());

        var root = new DockPanel { Margin = new Thickness(3) };
        Content = root;

        var menuPanel = new StackPanel { Orientation = Orientation.Horizontal };
        DockPanel.SetDock(menuPanel, Dock.Top);
        mainmenu_edit_setting = CreateToolButton("mainmenu_edit_setting", MaterialIconKind.Cog, Res.PubOrk_ConnectionSettings, mainmenu_edit_setting_Click);
        menuPanel.Children.Add(mainmenu_edit_setting);
        root.Children.Add(menuPanel);

        var mainGrid = new Grid { Margin = new Thickness(3), RowDefinitions = new RowDefinitions("Auto,*,Auto") };
        root.Children.Add(mainGrid);

        var tabs = new TabControl { TabStripPlacement = Dock.Top, Margin = new Thickness(3) };
        Grid.SetRow(tabs, 1);
        tabs.Items.Add(CreateLocalPackagesTab());
        tabs.Items.Add(CreateRemotePackagesTab());
        tabs.Items.Add(CreateSettingsTab());
        mainGrid.Children.Add(tabs);

        var statusPanel = new StackPanel();
        Grid.SetRow(statusPanel, 2);
        mainstatus_label = new TextBlock { Name = "mainstatus_label" };
        BindResource(mainstatus_label, TextBlock.ForegroundProperty, "BlackBrush");
        statusPanel.Children.Add(mainstatus_label);
        mainGrid.Children.Add(statusPanel);
    }

    /// <summary>
    /// Splits the tab into two side-by-side star columns, packages on the left and blocks on the
    /// right, with a backup-directory row under them.
    /// </summary>
    private TabItem CreateLocalPackagesTab()
    {
        // Two equal star columns share the width, so on a 1000-pixel-wide tab each group gets
        // about 500 pixels.
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,*"),
            RowDefinitions = new RowDefinitions("*,Auto")
        };

        tool_localpackages_add = CreateToolButton("tool_localpackages_add", MaterialIconKind.Plus, Res.ManPack_Add, tool_localpackages_add_Click);
        tool_localpackages_remove = CreateToolButton("tool_localpackages_remove", MaterialIconKind.Delete, Res.ManPack_Remove, tool_localpackages_remove_Click);
        tool_localpackages_importfile = CreateToolButton("tool_localpackages_importfile", MaterialIconKind.Import, Res.ManPack_ImportFromFile, tool_localpackages_importfile_Click);
        tool_localpackages_exportfile = CreateToolButton("tool_localpackages_exportfile", MaterialIconKind.Export, Res.ManPack_ExportToFile, tool_localpackages_exportfile_Click);
        // The left-aligned toolbar and the right-aligned refresh toolbar both land in row 0 of the
        // same 40-pixel strip, so they share one line and sit at opposite ends.
        var packagesTools = CreateToolbar(false, tool_localpackages_add, tool_localpackages_remove, tool_localpackages_importfile, tool_localpackages_exportfile);

        // This button is not placed in the layout directly; it becomes the flyout content of the
        // refresh split button below.
        tool_localpackages_refreshfolder = new Button
        {
            Name = "tool_localpackages_refreshfolder",
            HorizontalContentAlignment = HorizontalAlignment.Left,
            IsTabStop = false,
            MinWidth = 80,
            Margin = new Thickness(5, 0, 5, 0),
            Content = CreateIconContent(MaterialIconKind.Refresh, Res.ManPack_RefreshFromFolder, out _)
        };
        BindResource(tool_localpackages_refreshfolder, TemplatedControl.BackgroundProperty, "WhiteBrush");
        tool_localpackages_refreshfolder.Click += tool_localpackages_refreshfolder_Click;

        // The out parameter hands back the label so only this button's text gets its own font
        // family.
        var refreshContent = CreateIconContent(MaterialIconKind.Refresh, Res.ManPack_Refresh, out var refreshLabel);
        // The comma-separated list gives fallbacks: the first family present on the machine is
        // used.
        refreshLabel.FontFamily = new FontFamily("Segoe UI, Lucida Sans Unicode, Verdana");
        // Clicking the main part of the split button raises Click for a normal refresh, while its
        // arrow opens a flyout under it holding the refresh-from-folder button.
        tool_localpackages_refresh = new SplitButton
        {
            Name = "tool_localpackages_refresh",
            MinWidth = 80,
            Margin = new Thickness(5),
            Content = refreshContent,
            Flyout = new Flyout
            {
                Placement = PlacementMode.Bottom,
                Content = tool_localpackages_refreshfolder
            }
        };
        BindResource(tool_localpackages_refresh, TemplatedControl.ForegroundProperty, "BlackBrush");
        tool_localpackages_refresh.Classes.Add("SplitButtonOverNoBorder");
        tool_localpackages_refresh.Click += tool_localpackages_refresh_Click;
        var refreshTools = CreateToolbar(true, tool_localpackages_refresh);

        // Single selection allows one package row at a time; the star widths 2:2:1 give file name
        // and caption 40% each and version 20%, e.g. 200, 200 and 100 pixels out of 500.
        data_localpackages = CreateDataGrid("data_localpackages", DataGridSelectionMode.Single, "DataLocalPackages",
            CreateColumn(Res.ManPack_FileName, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("FileName")),
            CreateColumn(Res.ManPack_Caption, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("Caption")),
            CreateColumn(Res.ManPack_Version, new DataGridLength(1, DataGridLengthUnitType.Star), CreateTextCell("Version")));
        // Double-tapping a row raises this handler; DoubleTapped fires for the whole grid, header
        // included, not only for cells.
        data_localpackages.DoubleTapped += data_localpackages_MouseDoubleClick;

        var packagesContent = new Grid { RowDefinitions = new RowDefinitions("40,*") };
        packagesContent.Children.Add(packagesTools);
        packagesContent.Children.Add(refreshTools);
        packagesContent.Children.Add(data_localpackages);
        grid.Children.Add(CreateGroup(Res.ManPack_Packages, 0, 0, packagesContent));

        tool_blockslocalpackages_remove = CreateToolButton("tool_blockslocalpackages_remove", MaterialIconKind.Delete, Res.ManPack_Remove, tool_blockslocalpackages_remove_Click);
        tool_blockslocalpackages_importfile = CreateToolButton("tool_blockslocalpackages_importfile", MaterialIconKind.Import, Res.ManPack_ImportFromFile, tool_blockslocalpackages_importfile_Click);
        tool_blockslocalpackages_exportfile = CreateToolButton("tool_blockslocalpackages_exportfile", MaterialIconKind.Export, Res.ManPack_ExportToFile, tool_blockslocalpackages_exportfile_Click);
        tool_blockslocalpackages_importproject = CreateToolButton("tool_blockslocalpackages_importproject", MaterialIconKind.Import, Res.ManPack_ImportFromProject, tool_blockslocalpackages_importproject_Click);
        var blocksTools = CreateToolbar(false, tool_blockslocalpackages_remove, tool_blockslocalpackages_importfile, tool_blockslocalpackages_exportfile, tool_blockslocalpackages_importproject);

        // Extended selection, unlike the packages grid, lets the user pick several block rows with
        // Ctrl or Shift.
        data_blockslocalpackages = CreateDataGrid("data_blockslocalpackages", DataGridSelectionMode.Extended, "DataBlocksLocalPackages",
            CreateColumn(Res.ManPack_Name, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("DisplayName")),
            CreateColumn(Res.ManPack_Tooltip, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("FriendlyName")),
            CreateColumn(Res.ManPack_Version, new DataGridLength(1, DataGridLengthUnitType.Star), CreateTextCell("Version")));
        data_blockslocalpackages.DoubleTapped += data_blockslocalpackages_MouseDoubleClick;

        var blocksContent = new Grid { RowDefinitions = new RowDefinitions("40,*") };
        blocksContent.Children.Add(blocksTools);
        blocksContent.Children.Add(data_blockslocalpackages);
        grid.Children.Add(CreateGroup(Res.ManPack_BlocksInPackage, 1, 0, blocksContent));

        // Three auto-sized columns hold label, path box and button, and the last star column takes
        // up the leftover width so those three stay packed at the left.
        var backupGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,*") };
        Grid.SetRow(backupGrid, 2);
        // Spanning both columns lets the backup row sit under the two groups instead of under the
        // left one only.
        Grid.SetColumnSpan(backupGrid, 2);

        var backupLabel = new TextBlock
        {
            Text = Res.ManPack_BackupDirectory,
            Margin = new Thickness(10, 5, 10, 5),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(backupLabel, 0);
        BindResource(backupLabel, TextBlock.ForegroundProperty, "BlackBrush");
        backupGrid.Children.Add(backupLabel);

        // Read-only, so the user cannot type a path; its text can only be set from code.
        text_MyBlocksBackupPath = new TextBox
        {
            Name = "text_MyBlocksBackupPath",
            IsReadOnly = true,
            Width = 400,
            Margin = new Thickness(10, 5, 10, 5),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(text_MyBlocksBackupPath, 1);
        BindResource(text_MyBlocksBackupPath, TemplatedControl.ForegroundProperty, "BlackBrush");
        backupGrid.Children.Add(text_MyBlocksBackupPath);

        but_MyBlocksBackupPath = new Button
        {
            Name = "but_MyBlocksBackupPath",
            Content = Res.ManPack_Select,
            Margin = new Thickness(10, 5, 10, 5),
            VerticalAlignment = VerticalAlignment.Center
        };
        Grid.SetColumn(but_MyBlocksBackupPath, 2);
        but_MyBlocksBackupPath.Classes.Add("SquareButtonWithBorderStyle");
        but_MyBlocksBackupPath.Click += but_MyBlocksBackupPath_Click;
        backupGrid.Children.Add(but_MyBlocksBackupPath);

        grid.Children.Add(backupGrid);

        return new TabItem { Header = Res.ManPack_LocalPackages, FontSize = 14, Content = grid };
    }

    /// <summary>
    /// Same two-group layout as the local tab, but with a single star row and no bottom strip:
    /// packages on the left, their versions on the right.
    /// </summary>
    private TabItem CreateRemotePackagesTab()
    {
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,*"),
            RowDefinitions = new RowDefinitions("*")
        };

        tool_packages_refresh = CreateToolButton("tool_packages_refresh", MaterialIconKind.Refresh, Res.ManPack_Refresh, tool_packages_refresh_Click);
        tool_packages_addpackage = CreateToolButton("tool_packages_addpackage", MaterialIconKind.Plus, Res.ManPack_AddPackage, tool_packages_addpackage_Click);
        tool_packages_install = CreateToolButton("tool_packages_install", MaterialIconKind.ApplicationImport, Res.ManPack_InstallUpdatePackage, tool_packages_install_Click);
        tool_packages_uninstall = CreateToolButton("tool_packages_uninstall", MaterialIconKind.ApplicationExport, Res.ManPack_UninstallPackage, tool_packages_uninstall_Click);
        var packagesTools = CreateToolbar(false, tool_packages_refresh, tool_packages_addpackage, tool_packages_install, tool_packages_uninstall);

        // This overload also returns the label so a tooltip can go on the text; the tip is
        // attached to the label, not the whole button.
        tool_packages_publish = CreateToolButton("tool_packages_publish", MaterialIconKind.Publish, Res.ManPack_Publish, tool_packages_publish_Click, out var publishLabel);
        ToolTip.SetTip(publishLabel, Res.ManPack_PublishSelectedPackage);
        var publishTools = CreateToolbar(true, tool_packages_publish);

        // The first column has a fixed 30-pixel width and an empty header; the other three share
        // what is left in the ratio 2:2:1.
        data_packages = CreateDataGrid("data_packages", DataGridSelectionMode.Single, "DataPackages",
            CreateColumn("", new DataGridLength(30), new FuncDataTemplate<object>((_, _) => BuildCellTextWithTip("TextStatus", "ToolTip"))),
            CreateColumn(Res.ManPack_Name, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("Name")),
            CreateColumn(Res.ManPack_Description, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("Description")),
            CreateColumn(Res.ManPack_CurrentVersion, new DataGridLength(1, DataGridLengthUnitType.Star), CreateTextCell("CurrentVersion_Name")));
        // Reacts to pointer release anywhere on the grid, rather than to a selection change.
        data_packages.PointerReleased += data_packages_MouseUp;

        var packagesContent = new Grid { RowDefinitions = new RowDefinitions("40,*") };
        packagesContent.Children.Add(packagesTools);
        packagesContent.Children.Add(publishTools);
        packagesContent.Children.Add(data_packages);
        grid.Children.Add(CreateGroup(Res.ManPack_Packages, 0, 0, packagesContent));

        tool_versions_delete = CreateToolButton("tool_versions_delete", MaterialIconKind.Delete, Res.ManPack_Delete, tool_versions_delete_Click);
        tool_versions_exportfile = CreateToolButton("tool_versions_exportfile", MaterialIconKind.Export, Res.ManPack_ExportToFile, tool_versions_exportfile_Click);
        var versionsTools = CreateToolbar(false, tool_versions_delete, tool_versions_exportfile);

        tool_versions_setcurrent = CreateToolButton("tool_versions_setcurrent", MaterialIconKind.ApplicationImport, Res.ManPack_SetCurrent, tool_versions_setcurrent_Click);
        var setCurrentTools = CreateToolbar(true, tool_versions_setcurrent);

        // No input handler is attached to the versions grid here; it is driven only through its
        // toolbar buttons and its bound collection.
        data_versions = CreateDataGrid("data_versions", DataGridSelectionMode.Single, "DataVersions",
            CreateColumn(Res.ManPack_Name, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("Name")),
            CreateColumn(Res.ManPack_Description, new DataGridLength(2, DataGridLengthUnitType.Star), CreateTextCell("Description")),
            CreateColumn(Res.ManPack_Created, new DataGridLength(1, DataGridLengthUnitType.Star), CreateTextCell("Created")));

        var versionsContent = new Grid { RowDefinitions = new RowDefinitions("40,*") };
        versionsContent.Children.Add(versionsTools);
        versionsContent.Children.Add(setCurrentTools);
        versionsContent.Children.Add(data_versions);
        grid.Children.Add(CreateGroup(Res.ManPack_PackageVersions, 1, 0, versionsContent));

        return new TabItem { Header = Res.ManPack_RemotePackages, FontSize = 14, Content = grid };
    }

    /// <summary>
    /// The grid defines two columns and two rows, but only cell (0,0) is used, so the directories
    /// group fills the top-left quarter of the tab.
    /// </summary>
    private TabItem CreateSettingsTab()
    {
        var grid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("*,*"),
            RowDefinitions = new RowDefinitions("*,*")
        };

        // An auto-height row for the help text sits above a star row, so the text box takes up all
        // the remaining height.
        var content = new Grid { RowDefinitions = new RowDefinitions("Auto,*") };

        var help = new TextBlock { Text = Res.ManPack_DirectoriesLocalPackagesHelp };
        Grid.SetRow(help, 0);
        BindResource(help, TextBlock.ForegroundProperty, "BlackBrush");
        content.Children.Add(help);

        // AcceptsReturn lets Enter insert line breaks, so the box can hold several lines of text.
        text_DirectoriesLocalPackages = new TextBox { Name = "text_DirectoriesLocalPackages", AcceptsReturn = true };
        Grid.SetRow(text_DirectoriesLocalPackages, 1);
        BindResource(text_DirectoriesLocalPackages, TemplatedControl.ForegroundProperty, "BlackBrush");
        content.Children.Add(text_DirectoriesLocalPackages);

        grid.Children.Add(CreateGroup(Res.ManPack_DirectoriesLocalPackages, 0, 0, content));

        return new TabItem { Header = Res.ManPack_Settings, FontSize = 14, Content = grid };
    }

    /// <summary>
    /// A dynamic resource binding looks the key up through the control's resource tree and the
    /// application's, and updates the property when that resource changes, e.g. on a theme switch.
    /// </summary>
    private static void BindResource(AvaloniaObject target, AvaloniaProperty property, string key)
    {
        target.Bind(property, new DynamicResourceExtension(key));
    }

    /// <summary>
    /// Returns a horizontal panel of icon then text, and hands the label back through the out
    /// parameter so callers can style or annotate it.
    /// </summary>
    private static StackPanel CreateIconContent(MaterialIconKind kind, string text, out TextBlock label)
    {
        // A Canvas takes its width from its own Width, not from its child, so every icon gets the
        // same 16-pixel slot and labels start at the same offset.
        var canvas = new Canvas { Width = 16, Margin = new Thickness(3, 0, 3, 0) };
        canvas.Children.Add(new MaterialIcon { Kind = kind, Width = 16, Height = 16 });

        label = new TextBlock
        {
            Text = text,
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center,
            FontWeight = FontWeight.Normal
        };

        var panel = new StackPanel { Orientation = Orientation.Horizontal };
        panel.Children.Add(canvas);
        panel.Children.Add(label);
        return panel;
    }

    /// <summary>
    /// Convenience overload for callers that do not need the label; it discards the out value.
    /// </summary>
    private static Button CreateToolButton(string name, MaterialIconKind kind, string text, EventHandler<RoutedEventArgs> click)
    {
        return CreateToolButton(name, kind, text, click, out _);
    }

    /// <summary>
    /// The click handler is subscribed at creation, so a button made here is already wired before
    /// it is placed in any toolbar.
    /// </summary>
    private static Button CreateToolButton(string name, MaterialIconKind kind, string text, EventHandler<RoutedEventArgs> click, out TextBlock label)
    {
        var button = new Button { Name = name };
        button.Classes.Add("SquareButtonWithoutBorderStyle");
        button.Click += click;
        button.Content = CreateIconContent(kind, text, out label);
        return button;
    }

    /// <summary>
    /// Every toolbar is put into row 0 of its parent grid; alignRight only changes horizontal
    /// alignment, which is how two toolbars share one row.
    /// </summary>
    private static StackPanel CreateToolbar(bool alignRight, params Control[] items)
    {
        var panel = new StackPanel
        {
            VerticalAlignment = VerticalAlignment.Center,
            Orientation = Orientation.Horizontal
        };
        if (alignRight)
            panel.HorizontalAlignment = HorizontalAlignment.Right;
        Grid.SetRow(panel, 0);
        // Items are added in argument order, so that order is the left-to-right order of the
        // buttons.
        foreach (var item in items)
            panel.Children.Add(item);
        return panel;
    }

    /// <summary>
    /// Wraps content in a headed group and sets its grid cell; the same brush key is used for
    /// background and border, so the border blends into the header colour.
    /// </summary>
    private static HeaderedContentControl CreateGroup(string header, int column, int row, Control content)
    {
        var group = new HeaderedContentControl
        {
            Header = header,
            Margin = new Thickness(3),
            Content = content
        };
        Grid.SetColumn(group, column);
        Grid.SetRow(group, row);
        BindResource(group, TemplatedControl.BackgroundProperty, "ToolbarGroupHeaderBrush");
        BindResource(group, TemplatedControl.BorderBrushProperty, "ToolbarGroupHeaderBrush");
        BindResource(group, TemplatedControl.ForegroundProperty, "ToolbarTextBrush");
        return group;
    }

    /// <summary>
    /// Each grid goes into row 1, under the 40-pixel toolbar row of its content grid.
    /// </summary>
    private static DataGrid CreateDataGrid(string name, DataGridSelectionMode selectionMode, string itemsPath, params DataGridColumn[] columns)
    {
        // With AutoGenerateColumns off, only the columns passed in are shown, whatever properties
        // the row items have.
        var grid = new DataGrid
        {
            Name = name,
            CanUserReorderColumns = false,
            CanUserSortColumns = true,
            SelectionMode = selectionMode,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            GridLinesVisibility = DataGridGridLinesVisibility.All,
            AutoGenerateColumns = false
        };
        Grid.SetRow(grid, 1);
        // The items binding has no source, so it resolves itemsPath against the DataContext the
        // grid inherits, e.g. "DataPackages" on the window's DataContext.
        grid.Bind(DataGrid.ItemsSourceProperty, new Binding(itemsPath));
        BindResource(grid, DataGrid.HorizontalGridLinesBrushProperty, "GrayBrush8");
        BindResource(grid, DataGrid.VerticalGridLinesBrushProperty, "GrayBrush8");
        // Columns are added in argument order, which sets their left-to-right order on screen.
        foreach (var column in columns)
            grid.Columns.Add(column);
        return grid;
    }

    /// <summary>
    /// Every column is built read-only, so the grids only display and select rows, with no in-place
    /// editing.
    /// </summary>
    private static DataGridTemplateColumn CreateColumn(object header, DataGridLength width, IDataTemplate cellTemplate)
    {
        return new DataGridTemplateColumn
        {
            Header = header,
            Width = width,
            IsReadOnly = true,
            CellTemplate = cellTemplate
        };
    }

    /// <summary>
    /// The template builds a new TextBlock per cell; the indexer with ! creates a binding whose
    /// path is resolved against that cell's row item.
    /// </summary>
    private static IDataTemplate CreateTextCell(string path)
    {
        return new FuncDataTemplate<object>((_, _) => new TextBlock
        {
            [!TextBlock.TextProperty] = new Binding(path),
            VerticalAlignment = VerticalAlignment.Center
        });
    }

    /// <summary>
    /// Draws a 12-pixel circle whose colour comes from the row's IsInstalled value passed through
    /// the converter.
    /// </summary>
    private IDataTemplate CreateStatusCell()
    {
        return new FuncDataTemplate<object>((_, _) =>
        {
            var icon = new MaterialIcon
            {
                Kind = MaterialIconKind.Circle,
                Width = 12,
                Height = 12,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            // The converter is fetched from the window's Resources under the key registered in
            // InitializeComponent, so it has to be registered before cells are built, and it must
            // implement IValueConverter or the cast throws.
            icon.Bind(TemplatedControl.ForegroundProperty, new Binding("IsInstalled")
            {
                Converter = (IValueConverter)Resources["BoolToForegroundConverter"]
            });
            return icon;
        });
    }
}
