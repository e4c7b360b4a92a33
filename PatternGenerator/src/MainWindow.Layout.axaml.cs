/*
 * Builds the main window's whole control tree in code. InitializeComponent sizes the window, lays
 * out a root grid and fills it by calling the menu, toolbar and workspace builders, then adds the
 * status-bar cells. Each builder creates controls, stores the ones the class needs in the internal
 * fields, hooks their Click or SelectionChanged handlers and positions them through Grid attached
 * properties. Every named control passes through Register, which sets its Name and records it in
 * one shared NameScope. That scope is attached to the window and sealed only at the end of
 * InitializeComponent, so all builders must run before that point. Small static helpers produce
 * the repeated pieces: bitmap icons from embedded assets, icon-plus-text contents, toolbar
 * buttons, separators and tab pages.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using Material.Icons;
using Material.Icons.Avalonia;
using System.ComponentModel;
using System;
using Res = PatternGenerator.Properties.Resources;

namespace PatternGenerator
{
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private const string ImagesPath = "avares://pattern-generator/Resources/Images/";
        /// <summary>
        /// ARGB colour packed into a uint with full alpha. The outer panel borders and the
        /// thumbnail border both use it, so their outlines match.
        /// </summary>
        private const uint PanelBorderColor = 0xFFD3D3D3;

        /// <summary>
        /// The single scope that every Register call adds to. It is attached to the window and
        /// completed at the end of InitializeComponent, and Avalonia rejects registrations after
        /// completion.
        /// </summary>
        private readonly NameScope _nameScope = new NameScope();

        /// <summary>
        /// Named controls assigned by the builders below. They stay null until InitializeComponent
        /// has run, so no other member of the class may use them before that.
        /// </summary>
        internal MenuItem mainmenu_file_newpattern;
        internal MenuItem mainmenu_file_opensource;
        internal MenuItem mainmenu_file_openpattern;
        internal MenuItem mainmenu_file_savepattern;
        internal MenuItem mainmenu_file_saveas;
        internal MenuItem mainmenu_file_recentfiles;
        internal MenuItem menu_processing_document;
        internal MenuItem menu_processing_elements;
        internal MenuItem menu_processing_asrobot;
        internal MenuItem menu_processing_nextpage;
        internal MenuItem menu_processing_previouspage;
        internal MenuItem menu_processing_gotopage;

        /// <summary>
        /// Main toolbar controls. tool_setting_save and tool_setting_file_opensource reuse the File
        /// menu's save and open-source handlers, while the processing flyout items have handlers of
        /// their own.
        /// </summary>
        internal Button tool_setting_save;
        internal Button tool_setting_file_opensource;
        internal SplitButton tool_setting_processing;
        internal MenuItem tool_setting_processing_nextpage;
        internal MenuItem tool_setting_processing_previouspage;
        internal MenuItem tool_setting_processing_gotopage;
        internal MenuItem tool_setting_processing_openpageagain;
        internal Button tool_setting_processing_elements;
        internal Button tool_setting_add_attribute;
        internal Button tool_setting_processing_fullscan;

        /// <summary>
        /// Work area controls. Each of the seven view buttons keeps its Image in a separate field
        /// next to the button.
        /// </summary>
        internal Grid tableWorkArea;
        internal ControlThumbnails cThumbnails;
        internal Button toolimage_togglethumb;
        internal Image toolimage_togglethumb_image;
        internal ComboBox toolimage_combo_scale;
        internal Button toolimage_but_scale_in;
        internal Button toolimage_but_scale_out;
        internal Button toolimage_viewanchors;
        internal Image toolimage_viewanchors_image;
        internal Button toolimage_viewattributes;
        internal Image toolimage_viewattributes_image;
        internal Button toolimage_viewtables;
        internal Image toolimage_viewtables_image;
        internal Button toolimage_viewdrawingtables;
        internal Image toolimage_viewdrawingtables_image;
        internal Button toolimage_viewocrblocks;
        internal Image toolimage_viewocrblocks_image;
        internal Button toolimage_viewocrtables;
        internal Image toolimage_viewocrtables_image;
        internal Button toolimage_viewocrlines;
        internal Image toolimage_viewocrlines_image;
        internal ControlScreen cScreen;

        /// <summary>
        /// Right-hand panel controls. Every editor tab pairs a row of tool buttons with its editor
        /// control.
        /// </summary>
        internal TabControl tabElements;
        internal ControlEditSettings cEditSettings;
        internal Button tool_anchors_add;
        internal Button tool_anchors_up;
        internal Button tool_anchors_down;
        internal Button tool_anchors_copy;
        internal Button tool_anchors_delete;
        internal ControlEditAnchors cEditAnchors;
        internal Button tool_attributes_add;
        internal Button tool_attributes_up;
        internal Button tool_attributes_down;
        internal Button tool_attributes_copy;
        internal Button tool_attributes_delete;
        internal ControlEditAttributes cEditAttributes;
        internal Button tool_tables_add;
        internal Button tool_tables_copy;
        internal Button tool_tables_delete;
        internal Button tool_tables_importalltables;
        internal ControlEditTables cEditTables;
        internal Button tool_drawingtables_add;
        internal Button tool_drawingtables_delete;
        internal Button tool_drawingtables_setwidthcolumn;
        internal ControlEditDrawingTables cEditDrawingTables;

        /// <summary>
        /// Status-bar value cells. Their captions are separate unnamed TextBlocks created in
        /// InitializeComponent.
        /// </summary>
        internal TextBlock status_label_page;
        internal TextBlock status_label_cursor;
        internal TextBlock status_label_rect;
        internal TextBlock status_label;

        /// <summary>
        /// Sets the window size, icon and title, then builds the root grid. Row 0 holds the menu,
        /// row 1 the main toolbar, row 2 the workspace, which takes all spare height, and row 3 the
        /// fixed 30-pixel status bar. The menu, toolbar and workspace each span all eight columns,
        /// so the column widths only shape the status bar. Its caption and value pairs fill columns
        /// 1 to 6, status_label fills the star column 7, and the 30-pixel column 0 stays empty.
        /// Column 6 is Auto with a minimum of 150, so the rectangle text can widen it but never
        /// shrink it below 150. The name scope is completed last, after every Register call.
        /// </summary>
        private void InitializeComponent()
        {
            Width = 1630;
            Height = 800;
            Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://pattern-generator/Assets/mainicon.ico")));
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Title = Res.PatternGeneratorTitle;

            var root = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,Auto,*,30,Auto"),
                ColumnDefinitions = new ColumnDefinitions("30,70,100,70,100,70,Auto,*"),
                Margin = new Thickness(3)
            };
            root.ColumnDefinitions[6].MinWidth = 150;
            Content = root;

            root.Children.Add(CreateMainMenuPanel());
            root.Children.Add(CreateMainToolBar());
            root.Children.Add(CreateWorkspace());

            root.Children.Add(PlaceInStatusBar(new TextBlock { Text = Res.status_label_page }, 1));
            status_label_page = Register(new TextBlock(), "status_label_page");
            root.Children.Add(PlaceInStatusBar(status_label_page, 2));

            root.Children.Add(PlaceInStatusBar(new TextBlock { Text = Res.status_label_cursor }, 3));
            status_label_cursor = Register(new TextBlock(), "status_label_cursor");
            root.Children.Add(PlaceInStatusBar(status_label_cursor, 4));

            root.Children.Add(PlaceInStatusBar(new TextBlock { Text = Res.status_label_rect }, 5));
            status_label_rect = Register(new TextBlock(), "status_label_rect");
            root.Children.Add(PlaceInStatusBar(status_label_rect, 6));

            status_label = Register(new TextBlock { Text = "", Margin = new Thickness(10, 0, 0, 0), Height = 20 }, "status_label");
            root.Children.Add(PlaceInStatusBar(status_label, 7));

            NameScope.SetNameScope(this, _nameScope);
            _nameScope.Complete();
        }

        /// <summary>
        /// Builds the top menu bar. Most entries go through CreateMenuItem, which names them, wires
        /// them and gives them a 16-pixel icon. Save As and Recent Files are registered by hand
        /// without an icon, and Recent Files gets no Click handler here.
        /// </summary>
        private DockPanel CreateMainMenuPanel()
        {
            mainmenu_file_newpattern = CreateMenuItem(Res.mainmenu_file_newpattern, "mainmenu_file_newpattern", mainmenu_file_newpattern_Click, "PageNew.png");
            mainmenu_file_opensource = CreateMenuItem(Res.mainmenu_file_opensource, "mainmenu_file_opensource", mainmenu_file_opensource_Click, "FolderOpen.png");
            mainmenu_file_openpattern = CreateMenuItem(Res.mainmenu_file_openpattern, "mainmenu_file_openpattern", mainmenu_file_openpattern_Click, "FolderOutlinepenOutline.png");
            mainmenu_file_savepattern = CreateMenuItem(Res.mainmenu_file_savepattern, "mainmenu_file_savepattern", mainmenu_file_savepattern_Click, "ContentSave.png");
            mainmenu_file_saveas = Register(new MenuItem { Header = Res.mainmenu_file_saveas }, "mainmenu_file_saveas");
            mainmenu_file_saveas.Click += mainmenu_file_saveas_Click;
            mainmenu_file_recentfiles = Register(new MenuItem { Header = Res.mainmenu_file_recentfiles }, "mainmenu_file_recentfiles");

            // Close is the only File entry that is not registered. It cannot be found by name or
            // reached through a field.
            var closeItem = new MenuItem { Header = Res.Close };
            closeItem.Click += mainmenu_file_close_Click;
            var fileMenu = new MenuItem { Header = Res.File };
            // AddItems takes plain objects, which lets Separator instances sit between the
            // MenuItems. The argument order is the on-screen order.
            AddItems(fileMenu.Items,
                mainmenu_file_newpattern,
                new Separator(),
                mainmenu_file_opensource,
                mainmenu_file_openpattern,
                new Separator(),
                mainmenu_file_savepattern,
                mainmenu_file_saveas,
                new Separator(),
                mainmenu_file_recentfiles,
                new Separator(),
                closeItem);

            // Processing entries. The three page-navigation items share their captions and icons
            // with the toolbar flyout items built in CreateMainToolBar, but they are distinct
            // controls with their own names and handlers.
            menu_processing_document = CreateMenuItem(Res.menu_processing_document, "menu_processing_document", menu_processing_document_Click, "Play_full.png");
            menu_processing_elements = CreateMenuItem(Res.menu_processing_elements, "menu_processing_elements", menu_processing_elements_Click, "Play_elements.png");
            menu_processing_asrobot = CreateMenuItem(Res.menu_processing_asrobot, "menu_processing_asrobot", menu_processing_asrobot_Click, "Play.png");
            menu_processing_nextpage = CreateMenuItem(Res.menu_processing_nextpage, "menu_processing_nextpage", menu_processing_nextpage_Click, "NavigateNext.png");
            menu_processing_previouspage = CreateMenuItem(Res.menu_processing_previouspage, "menu_processing_previouspage", menu_processing_previouspage_Click, "NavigatePrevious.png");
            menu_processing_gotopage = CreateMenuItem(Res.menu_processing_gotopage, "menu_processing_gotopage", menu_processing_gotopage_Click, "GotoPage.png");

            var processingMenu = new MenuItem { Header = Res.Processing };
            AddItems(processingMenu.Items,
                menu_processing_document,
                menu_processing_elements,
                new Separator(),
                menu_processing_asrobot,
                new Separator(),
                menu_processing_nextpage,
                menu_processing_previouspage,
                menu_processing_gotopage);

            // The menu is docked to the top of a DockPanel. The empty TextBlock added after it is
            // the last child, so it fills the rest of the panel.
            var menu = new Menu();
            DockPanel.SetDock(menu, Dock.Top);
            AddItems(menu.Items, fileMenu, processingMenu);

            // The panel sits in row 0 and spans all eight root columns, so its width does not
            // depend on the status-bar column sizes.
            var panel = new DockPanel { Margin = new Thickness(3) };
            Grid.SetColumn(panel, 0);
            Grid.SetRow(panel, 0);
            Grid.SetColumnSpan(panel, 8);
            panel.Children.Add(menu);
            panel.Children.Add(new TextBlock());
            return panel;
        }

        /// <summary>
        /// Builds root row 1 as a horizontal StackPanel spanning all columns. Vertical separators
        /// group the save, open, processing, add-attribute and full-scan controls.
        /// </summary>
        private StackPanel CreateMainToolBar()
        {
            // This button shows a MaterialIcon glyph rather than a bitmap from ImagesPath. It is
            // wired to the File > Save handler, so both controls run the same code.
            tool_setting_save = Register(new Button
            {
                Content = new MaterialIcon { Kind = MaterialIconKind.ContentSave, Width = 16, Height = 16 }
            }, "tool_setting_save");
            tool_setting_save.Classes.Add("ToolBarIconMini");
            tool_setting_save.Click += mainmenu_file_savepattern_Click;
            ToolTip.SetTip(tool_setting_save, Res.Save);

            tool_setting_file_opensource = CreateTextButton("tool_setting_file_opensource", mainmenu_file_opensource_Click,
                CreateIconText(CreateToolImage("FolderOpen.png"), Res.tool_setting_file_opensource));

            // The flyout items are registered under tool_setting_ names because the menu's copies
            // already hold the menu_processing_ names in the same scope. A second registration
            // under one name would throw.
            tool_setting_processing_nextpage = CreateMenuItem(Res.menu_processing_nextpage, "tool_setting_processing_nextpage", tool_setting_processing_nextpage_Click, "NavigateNext.png");
            tool_setting_processing_previouspage = CreateMenuItem(Res.menu_processing_previouspage, "tool_setting_processing_previouspage", tool_setting_processing_previouspage_Click, "NavigatePrevious.png");
            tool_setting_processing_gotopage = CreateMenuItem(Res.menu_processing_gotopage, "tool_setting_processing_gotopage", tool_setting_processing_gotopage_Click, "GotoPage.png");
            tool_setting_processing_openpageagain = CreateMenuItem(Res.tool_setting_processing_openpageagain, "tool_setting_processing_openpageagain", tool_setting_processing_openpageagain_Click, "Refresh.png");

            // Menu flyout opened from the arrow part of tool_setting_processing. It opens below
            // the button.
            var processingFlyout = new MenuFlyout { Placement = PlacementMode.Bottom };
            AddItems(processingFlyout.Items,
                tool_setting_processing_nextpage,
                tool_setting_processing_previouspage,
                tool_setting_processing_gotopage,
                new Separator(),
                tool_setting_processing_openpageagain);

            // A SplitButton raises Click only from its main part, which here goes to
            // tool_setting_processing_Click. Its arrow part opens the flyout, whose items carry
            // their own handlers.
            tool_setting_processing = Register(new SplitButton
            {
                Margin = new Thickness(3, 0, 0, 0),
                Flyout = processingFlyout,
                Content = CreateIconText(CreateToolImage("Play_full.png"), Res.tool_setting_processing)
            }, "tool_setting_processing");
            tool_setting_processing.Classes.Add("ToolBarIconText");
            tool_setting_processing.Click += tool_setting_processing_Click;

            tool_setting_processing_elements = CreateTextButton("tool_setting_processing_elements", tool_setting_processing_elements_Click,
                CreateIconText(CreateToolImage("Play_elements.png"), Res.tool_setting_processing_elements));
            tool_setting_add_attribute = CreateTextButton("tool_setting_add_attribute", tool_setting_add_attribute_Click,
                CreateIconText(CreateToolImage("Add.png"), Res.tool_setting_add_attribute));
            tool_setting_processing_fullscan = CreateTextButton("tool_setting_processing_fullscan", tool_setting_processing_fullscan_Click,
                CreateIconText(CreateToolImage("full_scan.png"), Res.tool_setting_processing_fullscan));

            var toolBar = new StackPanel { Margin = new Thickness(3), Orientation = Orientation.Horizontal };
            Grid.SetColumn(toolBar, 0);
            Grid.SetRow(toolBar, 1);
            Grid.SetColumnSpan(toolBar, 8);
            toolBar.Children.AddRange(new Control[]
            {
                tool_setting_save,
                CreateSeparatorVertical(),
                tool_setting_file_opensource,
                CreateSeparatorVertical(),
                tool_setting_processing,
                tool_setting_processing_elements,
                CreateSeparatorVertical(),
                tool_setting_add_attribute,
                CreateSeparatorVertical(),
                tool_setting_processing_fullscan
            });
            return toolBar;
        }

        /// <summary>
        /// Builds root row 2 as a three-column grid. The work area on the left takes all spare
        /// width, a 2-pixel splitter sits in the middle, and the element tabs on the right start at
        /// 450 pixels.
        /// </summary>
        private Grid CreateWorkspace()
        {
            var workspace = new Grid { ColumnDefinitions = new ColumnDefinitions("*,2,450") };
            // The tab panel can never be narrower than 300 pixels. Dragging the splitter grows or
            // shrinks it down to that bound, and the star column on the left absorbs the
            // difference.
            workspace.ColumnDefinitions[2].MinWidth = 300;
            Grid.SetColumn(workspace, 0);
            Grid.SetRow(workspace, 2);
            Grid.SetColumnSpan(workspace, 8);

            workspace.Children.Add(CreatePanelBorder(0, CreateWorkArea()));

            // A splitter resizing columns acts on the columns on either side of its own, here
            // columns 0 and 2.
            var splitter = new GridSplitter
            {
                Background = new ImmutableSolidColorBrush(0xFFFFFFFF),
                ResizeDirection = GridResizeDirection.Columns
            };
            Grid.SetColumn(splitter, 1);
            Grid.SetRow(splitter, 1);
            workspace.Children.Add(splitter);

            workspace.Children.Add(CreatePanelBorder(2, CreateElementTabs()));
            return workspace;
        }

        /// <summary>
        /// Builds the left workspace panel. A 120-pixel thumbnail column sits beside a screen area,
        /// whose rows hold the image toolbar (Auto height) and the screen control (all remaining
        /// height). The grid is registered as tableWorkArea and returned, so CreateWorkspace can
        /// wrap it in a panel border.
        /// </summary>
        private Grid CreateWorkArea()
        {
            tableWorkArea = Register(new Grid { ColumnDefinitions = new ColumnDefinitions("120,*") }, "tableWorkArea");

            cThumbnails = Register(new ControlThumbnails { Margin = new Thickness(3) }, "cThumbnails");
            // The thumbnails get their own rounded border in the shared colour. The screen area
            // has no border beyond the outer panel border.
            var thumbnailsBorder = new Border
            {
                BorderBrush = new ImmutableSolidColorBrush(PanelBorderColor),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(5),
                Child = cThumbnails
            };
            Grid.SetColumn(thumbnailsBorder, 0);

            var screenArea = new Grid { Margin = new Thickness(3), RowDefinitions = new RowDefinitions("Auto,*") };
            Grid.SetColumn(screenArea, 1);
            screenArea.Children.Add(CreateImageToolBar());

            cScreen = Register(new ControlScreen { Margin = new Thickness(3) }, "cScreen");
            Grid.SetRow(cScreen, 1);
            screenArea.Children.Add(cScreen);

            tableWorkArea.Children.Add(thumbnailsBorder);
            tableWorkArea.Children.Add(screenArea);
            return tableWorkArea;
        }

        /// <summary>
        /// Builds the row above the screen, from left to right: the thumbnail toggle, the scale
        /// combo with its zoom buttons, then the display toggles.
        /// </summary>
        private StackPanel CreateImageToolBar()
        {
            // The toggle's Image is registered separately and kept in a field. This gives direct
            // access to the image inside the button's content without walking the StackPanel.
            toolimage_togglethumb_image = Register(CreateToolImage("toggle_left.png"), "toolimage_togglethumb_image");
            var toggleContent = new StackPanel { Orientation = Orientation.Horizontal };
            toggleContent.Children.Add(toolimage_togglethumb_image);
            toolimage_togglethumb = Register(new Button { Content = toggleContent }, "toolimage_togglethumb");
            toolimage_togglethumb.Classes.Add("ToolBarIconMini");
            toolimage_togglethumb.Click += toolimage_togglethumb_Click;
            ToolTip.SetTip(toolimage_togglethumb, Res.toolimage_togglethumb);

            var scaleLabel = new TextBlock
            {
                Text = Res.Scale,
                VerticalAlignment = VerticalAlignment.Center,
                Margin = new Thickness(3, 0, 3, 0)
            };

            // No items are added to the combo here. SelectionChanged is wired now, so a selection
            // change from any source calls toolimage_combo_scale_SelectionChanged.
            toolimage_combo_scale = Register(new ComboBox { Width = 120 }, "toolimage_combo_scale");
            toolimage_combo_scale.Classes.Add("ComboBoxMini");
            toolimage_combo_scale.SelectionChanged += toolimage_combo_scale_SelectionChanged;

            // The zoom buttons hold only an icon, so their tooltips are their only label.
            toolimage_but_scale_in = CreateTextButton("toolimage_but_scale_in", toolimage_but_scale_in_Click, CreateToolImage("MagnifyPlus.png"));
            ToolTip.SetTip(toolimage_but_scale_in, Res.toolimage_but_scale_in);
            toolimage_but_scale_out = CreateTextButton("toolimage_but_scale_out", toolimage_but_scale_out_Click, CreateToolImage("MagnifyMinus.png"));
            ToolTip.SetTip(toolimage_but_scale_out, Res.toolimage_but_scale_out);

            var displayLabel = new TextBlock
            {
                Text = Res.LabelDisplay,
                VerticalAlignment = VerticalAlignment.Center,
                FontWeight = FontWeight.Bold
            };

            // All seven display toggles are built the same way: an Eye.png image registered as
            // <button>_image, wrapped with its caption by CreateIconText, then passed to
            // CreateTextButton. Each LoadImage call decodes its own Bitmap, so the seven images do
            // not share one bitmap object.
            toolimage_viewanchors_image = Register(CreateToolImage("Eye.png"), "toolimage_viewanchors_image");
            toolimage_viewanchors = CreateTextButton("toolimage_viewanchors", toolimage_viewanchors_Click,
                CreateIconText(toolimage_viewanchors_image, Res.toolimage_viewanchors));

            toolimage_viewattributes_image = Register(CreateToolImage("Eye.png"), "toolimage_viewattributes_image");
            toolimage_viewattributes = CreateTextButton("toolimage_viewattributes", toolimage_viewattributes_Click,
                CreateIconText(toolimage_viewattributes_image, Res.toolimage_viewattributes));

            toolimage_viewtables_image = Register(CreateToolImage("Eye.png"), "toolimage_viewtables_image");
            toolimage_viewtables = CreateTextButton("toolimage_viewtables", toolimage_viewtables_Click,
                CreateIconText(toolimage_viewtables_image, Res.toolimage_viewtables));

            toolimage_viewdrawingtables_image = Register(CreateToolImage("Eye.png"), "toolimage_viewdrawingtables_image");
            toolimage_viewdrawingtables = CreateTextButton("toolimage_viewdrawingtables", toolimage_viewdrawingtables_Click,
                CreateIconText(toolimage_viewdrawingtables_image, Res.toolimage_viewdrawingtables));

            toolimage_viewocrblocks_image = Register(CreateToolImage("Eye.png"), "toolimage_viewocrblocks_image");
            toolimage_viewocrblocks = CreateTextButton("toolimage_viewocrblocks", toolimage_viewocrblocks_Click,
                CreateIconText(toolimage_viewocrblocks_image, Res.toolimage_viewocrblocks));
            // Only the three OCR toggles get tooltips, each from its own ...ToolTip resource.
            ToolTip.SetTip(toolimage_viewocrblocks, Res.toolimage_viewocrblocksToolTip);

            toolimage_viewocrtables_image = Register(CreateToolImage("Eye.png"), "toolimage_viewocrtables_image");
            toolimage_viewocrtables = CreateTextButton("toolimage_viewocrtables", toolimage_viewocrtables_Click,
                CreateIconText(toolimage_viewocrtables_image, Res.toolimage_viewocrtables));
            ToolTip.SetTip(toolimage_viewocrtables, Res.toolimage_viewocrtablesToolTip);

            toolimage_viewocrlines_image = Register(CreateToolImage("Eye.png"), "toolimage_viewocrlines_image");
            toolimage_viewocrlines = CreateTextButton("toolimage_viewocrlines", toolimage_viewocrlines_Click,
                CreateIconText(toolimage_viewocrlines_image, Res.toolimage_viewocrlines));
            ToolTip.SetTip(toolimage_viewocrlines, Res.toolimage_viewocrlinesToolTip);

            // The toolbar goes in row 0 of the screen area. The array order is the left-to-right
            // order on screen.
            var toolBar = new StackPanel { Orientation = Orientation.Horizontal };
            Grid.SetRow(toolBar, 0);
            toolBar.Children.AddRange(new Control[]
            {
                toolimage_togglethumb,
                CreateSeparatorVertical(),
                scaleLabel,
                toolimage_combo_scale,
                toolimage_but_scale_in,
                toolimage_but_scale_out,
                CreateSeparatorVertical(),
                displayLabel,
                toolimage_viewanchors,
                toolimage_viewattributes,
                toolimage_viewtables,
                toolimage_viewdrawingtables,
                CreateSeparatorVertical(),
                toolimage_viewocrblocks,
                toolimage_viewocrtables,
                toolimage_viewocrlines
            });
            return toolBar;
        }

        /// <summary>
        /// Builds the right panel's TabControl with five pages. Settings holds cEditSettings alone.
        /// The anchors, attributes, tables and drawing-tables pages each go through CreateEditTab,
        /// which pairs a toolbar with an editor. Tab order follows the AddItems call at the end.
        /// </summary>
        private TabControl CreateElementTabs()
        {
            tabElements = Register(new TabControl { Margin = new Thickness(3) }, "tabElements");
            tabElements.Classes.Add("TabControlMini");

            cEditSettings = Register(new ControlEditSettings(), "cEditSettings");
            var settingsTab = new TabItem { Header = Res.Settings, Content = cEditSettings };

            // The anchor and attribute toolbars have the same shape: add, up, down, copy and
            // delete. The tables toolbar has no up or down buttons, and the drawing-tables toolbar
            // has only add, delete and the column-width tool.
            tool_anchors_add = CreateMiniButton("tool_anchors_add", tool_anchors_add_Click, Res.AnchorAdd, "Add.png");
            tool_anchors_up = CreateMiniButton("tool_anchors_up", tool_anchors_up_Click, Res.AnchorUp, "Up.png");
            tool_anchors_down = CreateMiniButton("tool_anchors_down", tool_anchors_down_Click, Res.AnchorDown, "Down.png");
            tool_anchors_copy = CreateMiniButton("tool_anchors_copy", tool_anchors_copy_Click, Res.AnchorCopy, "Copy.png");
            tool_anchors_delete = CreateMiniButton("tool_anchors_delete", tool_anchors_delete_Click, Res.AnchorDelete, "Delete.png");
            cEditAnchors = Register(new ControlEditAnchors(), "cEditAnchors");
            var anchorsTab = CreateEditTab(Res.Anchors, cEditAnchors,
                tool_anchors_add,
                CreateSeparatorVertical(),
                tool_anchors_up,
                tool_anchors_down,
                CreateSeparatorVertical(),
                tool_anchors_copy,
                CreateSeparatorVertical(),
                tool_anchors_delete);

            tool_attributes_add = CreateMiniButton("tool_attributes_add", tool_attributes_add_Click, Res.AttributeAdd, "Add.png");
            tool_attributes_up = CreateMiniButton("tool_attributes_up", tool_attributes_up_Click, Res.AttributeUp, "Up.png");
            tool_attributes_down = CreateMiniButton("tool_attributes_down", tool_attributes_down_Click, Res.AttributeDown, "Down.png");
            tool_attributes_copy = CreateMiniButton("tool_attributes_copy", tool_attributes_copy_Click, Res.AttributeCopy, "Copy.png");
            tool_attributes_delete = CreateMiniButton("tool_attributes_delete", tool_attributes_delete_Click, Res.AttributeDelete, "Delete.png");
            cEditAttributes = Register(new ControlEditAttributes(), "cEditAttributes");
            var attributesTab = CreateEditTab(Res.Attributes, cEditAttributes,
                tool_attributes_add,
                CreateSeparatorVertical(),
                tool_attributes_up,
                tool_attributes_down,
                CreateSeparatorVertical(),
                tool_attributes_copy,
                CreateSeparatorVertical(),
                tool_attributes_delete);

            tool_tables_add = CreateMiniButton("tool_tables_add", tool_tables_add_Click, Res.TableAdd, "Add.png");
            tool_tables_copy = CreateMiniButton("tool_tables_copy", tool_tables_copy_Click, Res.TableCopy, "Copy.png");
            tool_tables_delete = CreateMiniButton("tool_tables_delete", tool_tables_delete_Click, Res.TableDelete, "Delete.png");
            // These text buttons pass centerText as true, so the caption is centred vertically
            // beside the 16-pixel icon. The main toolbar buttons leave it false.
            tool_tables_importalltables = CreateTextButton("tool_tables_importalltables", tool_tables_importalltables_Click,
                CreateIconText(CreateToolImage("Import.png"), Res.TableImport, true));
            cEditTables = Register(new ControlEditTables(), "cEditTables");
            var tablesTab = CreateEditTab(Res.Tables, cEditTables,
                tool_tables_add,
                CreateSeparatorVertical(),
                tool_tables_copy,
                CreateSeparatorVertical(),
                tool_tables_delete,
                CreateSeparatorVertical(),
                tool_tables_importalltables);

            tool_drawingtables_add = CreateMiniButton("tool_drawingtables_add", tool_drawingtables_add_Click, Res.DrawingTableAdd, "Add.png");
            tool_drawingtables_delete = CreateMiniButton("tool_drawingtables_delete", tool_drawingtables_delete_Click, Res.DrawingTableDelete, "Delete.png");
            tool_drawingtables_setwidthcolumn = CreateTextButton("tool_drawingtables_setwidthcolumn", tool_drawingtables_setwidthcolumn_Click,
                CreateIconText(CreateToolImage("CrossCursor.png"), Res.DrawingTableSetWidthColumn, true));
            cEditDrawingTables = Register(new ControlEditDrawingTables(), "cEditDrawingTables");
            var drawingTablesTab = CreateEditTab(Res.DrawingTables, cEditDrawingTables,
                tool_drawingtables_add,
                CreateSeparatorVertical(),
                tool_drawingtables_delete,
                CreateSeparatorVertical(),
                tool_drawingtables_setwidthcolumn);

            AddItems(tabElements.Items, settingsTab, anchorsTab, attributesTab, tablesTab, drawingTablesTab);
            return tabElements;
        }

        /// <summary>
        /// Lays out a tab page as a two-row grid. The tools go in a horizontal StackPanel in row 0,
        /// the default row, with Auto height, and the editor goes in row 1 and fills the rest.
        /// Grid.Row can be set on the editor before it is added because it is an attached property.
        /// The editor and every tool must have no parent yet, since a control can sit in only one
        /// parent.
        /// </summary>
        private static TabItem CreateEditTab(object header, Control editor, params Control[] tools)
        {
            var toolBar = new StackPanel { Margin = new Thickness(3), Orientation = Orientation.Horizontal };
            toolBar.Children.AddRange(tools);

            Grid.SetRow(editor, 1);
            var content = new Grid { RowDefinitions = new RowDefinitions("Auto,*") };
            content.Children.Add(toolBar);
            content.Children.Add(editor);

            return new TabItem { Header = header, Content = content };
        }

        /// <summary>
        /// Wraps a workspace panel in the shared border colour with 4-pixel rounded corners. It
        /// places the border in the given workspace column: 0 for the work area, 2 for the tabs.
        /// </summary>
        private static Border CreatePanelBorder(int column, Control child)
        {
            var border = new Border
            {
                BorderBrush = new ImmutableSolidColorBrush(PanelBorderColor),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(4),
                Padding = new Thickness(2),
                Margin = new Thickness(3),
                Child = child
            };
            Grid.SetColumn(border, column);
            return border;
        }

        /// <summary>
        /// Puts a status-bar cell at the given column of root row 3, the fixed 30-pixel row, and
        /// centres it vertically in that height. It returns the same control, so the call can be
        /// nested inside Children.Add.
        /// </summary>
        private static Control PlaceInStatusBar(Control control, int column)
        {
            Grid.SetColumn(control, column);
            Grid.SetRow(control, 3);
            control.VerticalAlignment = VerticalAlignment.Center;
            return control;
        }

        /// <summary>
        /// Sets an element's Name and records it in _nameScope under the same string, returning it
        /// typed as T. Creation, naming and field assignment therefore fit in one expression.
        /// Avalonia throws on a second element registered under an existing name, and on any
        /// registration after the scope is completed.
        /// </summary>
        private T Register<T>(T element, string name) where T : StyledElement
        {
            element.Name = name;
            _nameScope.Register(name, element);
            return element;
        }

        /// <summary>
        /// Registers a new menu item, attaches the given Click handler and sets a 16x16 bitmap icon
        /// loaded from ImagesPath.
        /// </summary>
        private MenuItem CreateMenuItem(object header, string name, EventHandler<RoutedEventArgs> click, string iconFile)
        {
            var item = Register(new MenuItem { Header = header }, name);
            item.Click += click;
            item.Icon = new Image { Source = LoadImage(iconFile), Width = 16, Height = 16 };
            return item;
        }

        /// <summary>
        /// Toolbar button with the ToolBarIconText style class and a 3-pixel left gap. Its content
        /// is any control, usually an icon-plus-caption panel from CreateIconText.
        /// </summary>
        private Button CreateTextButton(string name, EventHandler<RoutedEventArgs> click, Control content)
        {
            var button = Register(new Button { Margin = new Thickness(3, 0, 0, 0), Content = content }, name);
            button.Classes.Add("ToolBarIconText");
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Icon-only toolbar button with the ToolBarIconMini class. Since it shows no text, the
        /// tooltip is its only label.
        /// </summary>
        private Button CreateMiniButton(string name, EventHandler<RoutedEventArgs> click, object toolTip, string iconFile)
        {
            var button = Register(new Button { Margin = new Thickness(3, 0, 0, 0), Content = CreateToolImage(iconFile) }, name);
            button.Classes.Add("ToolBarIconMini");
            button.Click += click;
            ToolTip.SetTip(button, toolTip);
            return button;
        }

        /// <summary>
        /// Horizontal icon-then-text content, with a 3-pixel gap before the text. When centerText
        /// is false the TextBlock keeps its default vertical alignment in the panel.
        /// </summary>
        private static StackPanel CreateIconText(Image image, string text, bool centerText = false)
        {
            var label = new TextBlock { Text = text, Margin = new Thickness(3, 0, 0, 0) };
            if (centerText)
                label.VerticalAlignment = VerticalAlignment.Center;

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(image);
            panel.Children.Add(label);
            return panel;
        }

        /// <summary>
        /// Makes a 16x16 image from a bitmap asset. It is centred vertically so it lines up with
        /// neighbouring text in horizontal panels.
        /// </summary>
        private static Image CreateToolImage(string fileName)
        {
            return new Image
            {
                Source = LoadImage(fileName),
                Height = 16,
                Width = 16,
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        /// <summary>
        /// The separator's look comes entirely from the SeparatorVertical style class. The
        /// Rectangle itself has no size or fill set here.
        /// </summary>
        private static Rectangle CreateSeparatorVertical()
        {
            var separator = new Rectangle();
            separator.Classes.Add("SeparatorVertical");
            return separator;
        }

        /// <summary>
        /// Adds the values in order. ItemCollection holds objects, so MenuItem, Separator and
        /// TabItem values all go through the same path.
        /// </summary>
        private static void AddItems(ItemCollection items, params object[] values)
        {
            foreach (var value in values)
                items.Add(value);
        }

        /// <summary>
        /// Opens the asset stream at ImagesPath plus the file name and decodes a new Bitmap on
        /// every call. AssetLoader.Open throws when no asset matches the URI, so a mistyped file
        /// name makes window construction fail.
        /// </summary>
        private static IImage LoadImage(string fileName)
        {
            return new Bitmap(AssetLoader.Open(new Uri(ImagesPath + fileName)));
        }
    }
}
