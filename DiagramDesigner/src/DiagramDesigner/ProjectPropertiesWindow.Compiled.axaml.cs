/*
 * Builds the whole Project Properties dialog in code and wires it to the window's own click
 * handlers and to compiled bindings that resolve against the window's DataContext. BuildLayout
 * creates a root grid with two rows: a main area and a bottom row of dialog buttons. The main area
 * holds the name and version header, the description box, and four tabs: input parameters, output
 * parameters, project settings and debug values. The private helpers make the repeated pieces:
 * named buttons, data grids, template columns, theme-brush bindings and one-property bindings.
 * Every named control goes into a single NameScope, which is attached to the window and completed
 * only after the last registration.
 */
using System;
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.MarkupExtensions.CompiledBindings;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Media;
using Avalonia.Platform;
using CompiledAvaloniaXaml;
using Material.Icons;
using Material.Icons.Avalonia;
using Strings = Languages.Properties.Resources;

namespace DiagramDesigner
{
    #region ProjectPropertiesWindow class

    /// <summary>
    /// Interaction logic for ProjectPropertiesWindow.axaml
    /// </summary>
    public partial class ProjectPropertiesWindow : Avalonia.Controls.Window, INotifyPropertyChanged
    {
        /// <summary>
        /// The icon kinds are chosen by numeric value, so each constant shows whatever
        /// MaterialIconKind member has that value; the names match the toolbar buttons they are
        /// passed to below.
        /// </summary>
        private const MaterialIconKind AddRowIcon = (MaterialIconKind)5340;
        private const MaterialIconKind DeleteRowIcon = (MaterialIconKind)2371;
        private const MaterialIconKind MoveUpIcon = (MaterialIconKind)609;
        private const MaterialIconKind MoveDownIcon = (MaterialIconKind)505;
        private const MaterialIconKind AddFromLocalSettingIcon = (MaterialIconKind)3960;
        private const MaterialIconKind ResetValueSettingIcon = (MaterialIconKind)4368;
        private const MaterialIconKind ClearIcon = (MaterialIconKind)708;
        private const MaterialIconKind RefreshIcon = (MaterialIconKind)5628;

        /// <summary>
        /// Builds the tree top-down and sets window.Content early, so later controls join a live
        /// tree. The serviceProvider is handed to the deferred factories for the converter resource
        /// and the template columns, which build their content later and not during this call. The
        /// window must already have every handler referenced below, because they are subscribed
        /// here by method group.
        /// </summary>
        internal static void BuildLayout(IServiceProvider serviceProvider, ProjectPropertiesWindow window)
        {
            var nameScope = new NameScope();

            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The avares URI must name an asset packed into the diagram-designer assembly, or
            // opening the stream fails and the window is never built.
            window.Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://diagram-designer/Assets/mainicon.ico")));
            window.Title = Strings.ProjectProperties;
            window.Height = 650;
            // Fixed 840 by 650 size. The statement after this one registers the
            // "AddDollarTextConverter" resource as a deferred factory, so the converter object is
            // created on first lookup rather than here.
            window.Width = 840;
            ((ResourceDictionary)window.Resources).AddDeferred("AddDollarTextConverter",
                XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<object>(XamlClosure_386.Build, serviceProvider));

            // "*,Auto" gives the button row only the height it needs, and the main area takes the
            // rest. For example, a 650 px window with a 40 px button row leaves about 600 px, less
            // margins, for the main area.
            var rootGrid = new Grid
            {
                Margin = new Thickness(5),
                RowDefinitions = new RowDefinitions("*,Auto")
            };
            window.Content = rootGrid;

            // Main area: header, description and tabs
            var mainGrid = new Grid
            {
                Margin = new Thickness(3),
                RowDefinitions = new RowDefinitions("Auto,*,2*")
            };
            // The main grid rows are "Auto,*,2*". After the header row, the remaining height
            // splits 1:2 between the description and the tabs, so 450 px left over becomes 150 px
            // and 300 px.
            Grid.SetRow(mainGrid, 0);
            rootGrid.Children.Add(mainGrid);

            // Column 1 is the only star column, so the name box stretches while the version label
            // and the 60 px version box stay at the right.
            var headerGrid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto")
            };
            Grid.SetRow(headerGrid, 0);
            mainGrid.Children.Add(headerGrid);

            var nameLabel = new TextBlock
            {
                Text = Strings.RobotName,
                FontWeight = FontWeight.Bold,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(nameLabel, 0);
            // Binding to a resource observable instead of assigning a brush lets the text colour
            // follow later changes to the "BlackBrush" resource.
            BindResource(nameLabel, TextBlock.ForegroundProperty, "BlackBrush");
            headerGrid.Children.Add(nameLabel);

            // Register sets Name and records the control in the scope, so code-behind can find it
            // by the string "textName".
            var textName = Register(nameScope, "textName", new TextBox { Margin = new Thickness(7, 3, 7, 3) });
            Grid.SetColumn(textName, 1);
            // CreateBinding sets no Source, so the path is read from the window's DataContext.
            // TextBox.Text binds two-way by default, so edits flow back to that property.
            textName.Bind(TextBox.TextProperty, CreateBinding(XamlIlHelpers.fds()));
            BindResource(textName, TemplatedControl.ForegroundProperty, "BlackBrush");
            headerGrid.Children.Add(textName);

            var versionLabel = new TextBlock
            {
                Text = Strings.RobotVersion,
                FontWeight = FontWeight.Bold,
                VerticalAlignment = VerticalAlignment.Center
            };
            Grid.SetColumn(versionLabel, 2);
            BindResource(versionLabel, TextBlock.ForegroundProperty, "BlackBrush");
            headerGrid.Children.Add(versionLabel);

            var textVersion = Register(nameScope, "textVersion", new TextBox
            {
                Margin = new Thickness(7, 3, 3, 3),
                Width = 60
            });
            Grid.SetColumn(textVersion, 3);
            textVersion.Bind(TextBox.TextProperty, CreateBinding(XamlIlHelpers.fdv()));
            BindResource(textVersion, TemplatedControl.ForegroundProperty, "BlackBrush");
            headerGrid.Children.Add(textVersion);

            // Project description
            var descriptionGroup = new HeaderedContentControl
            {
                Header = Strings.ProjectDescription,
                VerticalAlignment = VerticalAlignment.Stretch
            };
            Grid.SetRow(descriptionGroup, 1);
            BindResource(descriptionGroup, TemplatedControl.BackgroundProperty, "ToolbarGroupHeaderBrush");
            BindResource(descriptionGroup, TemplatedControl.BorderBrushProperty, "ToolbarGroupHeaderBrush");
            BindResource(descriptionGroup, TemplatedControl.ForegroundProperty, "ToolbarTextBrush");
            mainGrid.Children.Add(descriptionGroup);

            // Zero border and wrapped text let the box fill the group like a plain text page.
            var textDescription = Register(nameScope, "textDescription", new TextBox
            {
                BorderThickness = new Thickness(0),
                TextWrapping = TextWrapping.Wrap,
                FontSize = 16,
                FontWeight = FontWeight.Normal,
                FontStyle = FontStyle.Normal,
                FontStretch = FontStretch.Normal
            });
            textDescription.Bind(TextBox.TextProperty, CreateBinding(XamlIlHelpers.fdy()));
            BindResource(textDescription, TemplatedControl.ForegroundProperty, "BlackBrush");
            // Turning off horizontal scrolling makes long lines wrap at the box width. The
            // vertical bar appears only when the text is taller than the space given.
            ScrollViewer.SetHorizontalScrollBarVisibility(textDescription, ScrollBarVisibility.Disabled);
            ScrollViewer.SetVerticalScrollBarVisibility(textDescription, ScrollBarVisibility.Auto);
            descriptionGroup.Content = textDescription;

            // Tabs
            var mainTab = Register(nameScope, "maintab", new TabControl { Margin = new Thickness(3) });
            Grid.SetRow(mainTab, 2);
            mainGrid.Children.Add(mainTab);

            // Input parameters
            var inParamTab = new TabItem { Header = Strings.ProjectInParam, FontSize = 14 };
            mainTab.Items.Add(inParamTab);

            var inParamGrid = new Grid
            {
                Margin = new Thickness(10),
                RowDefinitions = new RowDefinitions("Auto,*")
            };
            inParamTab.Content = inParamGrid;

            // Columns 0 and 1 hold the add and delete buttons. The empty star column 2 pushes the
            // move buttons in columns 3 and 4 to the right edge.
            var inParamToolbar = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto") };
            Grid.SetRow(inParamToolbar, 0);
            inParamToolbar.Children.Add(CreateRowButton(nameScope, "butAddInParam", 0, AddRowIcon, Strings.ParamAddRow, window.butAddInParam_Click));
            inParamToolbar.Children.Add(CreateRowButton(nameScope, "butDeleteInParam", 1, DeleteRowIcon, Strings.ParamDeleteRow, window.butDeleteInParam_Click));
            inParamToolbar.Children.Add(CreateMoveButton(nameScope, "butMoveUpInParam", 3, MoveUpIcon, Strings.MoveUp, window.butMoveUpInParam_Click));
            inParamToolbar.Children.Add(CreateMoveButton(nameScope, "butMoveDownInParam", 4, MoveDownIcon, Strings.MoveDown, window.butMoveDownInParam_Click));
            inParamGrid.Children.Add(inParamToolbar);

            // ItemsSource and SelectedIndex are bound to separate properties, so the bound index
            // tracks which row the add, delete and move handlers work on.
            var dataInParam = CreateDataGrid(nameScope, "dataInParam", XamlIlHelpers.feb());
            dataInParam.Bind(DataGrid.SelectedIndexProperty, CreateBinding(XamlIlHelpers.fee()));
            // The Name column uses separate display and editing templates. With widths 1* and 3*,
            // Name and Description share the leftover width 1:3, so 600 px becomes 150 px and 450
            // px.
            var inParamNameColumn = CreateTemplateColumn(serviceProvider, Strings.Name, XamlClosure_387.Build, XamlClosure_388.Build);
            inParamNameColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            dataInParam.Columns.Add(inParamNameColumn);
            // The type column is read-only here and can only be viewed in the grid.
            dataInParam.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.ArgumentCaptionType,
                IsReadOnly = true,
                Binding = CreateBinding(XamlIlHelpers.feq())
            });
            dataInParam.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.Description,
                Width = new DataGridLength(3, DataGridLengthUnitType.Star),
                Binding = CreateBinding(XamlIlHelpers.fet())
            });
            inParamGrid.Children.Add(dataInParam);

            // Output parameters
            var outParamTab = new TabItem { Header = Strings.ProjectOutParam, FontSize = 14 };
            mainTab.Items.Add(outParamTab);

            var outParamGrid = new Grid
            {
                Margin = new Thickness(10),
                RowDefinitions = new RowDefinitions("Auto,*")
            };
            outParamTab.Content = outParamGrid;

            var outParamToolbar = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto") };
            Grid.SetRow(outParamToolbar, 0);
            outParamToolbar.Children.Add(CreateRowButton(nameScope, "butAddOutParam", 0, AddRowIcon, Strings.ParamAddRow, window.butAddOutParam_Click));
            outParamToolbar.Children.Add(CreateRowButton(nameScope, "butDeleteOutParam", 1, DeleteRowIcon, Strings.ParamDeleteRow, window.butDeleteOutParam_Click));
            outParamToolbar.Children.Add(CreateMoveButton(nameScope, "butMoveUpOutParam", 3, MoveUpIcon, Strings.MoveUp, window.butMoveUpOutParam_Click));
            outParamToolbar.Children.Add(CreateMoveButton(nameScope, "butMoveDownOutParam", 4, MoveDownIcon, Strings.MoveDown, window.butMoveDownOutParam_Click));
            outParamGrid.Children.Add(outParamToolbar);

            // This tab mirrors the input tab with its own list and index. The type and description
            // columns reuse the same property infos as the input grid, so items in both lists must
            // expose those properties.
            var dataOutParam = CreateDataGrid(nameScope, "dataOutParam", XamlIlHelpers.few());
            dataOutParam.Bind(DataGrid.SelectedIndexProperty, CreateBinding(XamlIlHelpers.fez()));
            var outParamNameColumn = CreateTemplateColumn(serviceProvider, Strings.Name, XamlClosure_390.Build, XamlClosure_391.Build);
            outParamNameColumn.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
            dataOutParam.Columns.Add(outParamNameColumn);
            dataOutParam.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.ArgumentCaptionType,
                IsReadOnly = true,
                Binding = CreateBinding(XamlIlHelpers.feq())
            });
            dataOutParam.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.Description,
                Width = new DataGridLength(3, DataGridLengthUnitType.Star),
                Binding = CreateBinding(XamlIlHelpers.fet())
            });
            outParamGrid.Children.Add(dataOutParam);

            // Project settings
            var settingsTab = new TabItem { Header = Strings.ProjectSettings, FontSize = 14 };
            mainTab.Items.Add(settingsTab);

            var settingsGrid = new Grid
            {
                Margin = new Thickness(10),
                RowDefinitions = new RowDefinitions("Auto,*")
            };
            settingsTab.Content = settingsGrid;

            var runWithoutConfirmCheckBox = new CheckBox
            {
                Margin = new Thickness(6),
                HorizontalContentAlignment = HorizontalAlignment.Left,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Center,
                Content = Strings.ProjectExtraParamAllowedRunWithoutConfirm,
                IsEnabled = true
            };
            Grid.SetColumn(runWithoutConfirmCheckBox, 0);
            Grid.SetRow(runWithoutConfirmCheckBox, 0);
            // The mode is set to TwoWay explicitly, so ticking the box writes the value back to
            // the bound property.
            var runWithoutConfirmBinding = CreateBinding(XamlIlHelpers.ffc());
            runWithoutConfirmBinding.Mode = BindingMode.TwoWay;
            runWithoutConfirmCheckBox.Bind(ToggleButton.IsCheckedProperty, runWithoutConfirmBinding);
            ToolTip.SetTip(runWithoutConfirmCheckBox, Strings.ProjectExtraParamAllowedRunWithoutConfirmToolTip);
            settingsGrid.Children.Add(runWithoutConfirmCheckBox);

            var settingsGroup = new HeaderedContentControl { Header = Strings.GroupSettingsProject };
            Grid.SetColumn(settingsGroup, 0);
            Grid.SetRow(settingsGroup, 1);
            settingsGrid.Children.Add(settingsGroup);

            var settingsGroupGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            settingsGroup.Content = settingsGroupGrid;

            // Four row buttons sit in columns 0 to 3. The star column 4 separates them from the
            // move buttons in columns 5 and 6.
            var settingsToolbar = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,Auto,Auto,Auto,*,Auto,Auto") };
            Grid.SetRow(settingsToolbar, 0);
            settingsToolbar.Children.Add(CreateRowButton(nameScope, "butAddSetting", 0, AddRowIcon, Strings.AddRow, window.butAddSetting_Click));
            settingsToolbar.Children.Add(CreateRowButton(nameScope, "butDeleteSetting", 1, DeleteRowIcon, Strings.DeleteRow, window.butDeleteSetting_Click));
            settingsToolbar.Children.Add(CreateRowButton(nameScope, "butAddFromLocalSetting", 2, AddFromLocalSettingIcon, Strings.AddFromLocalSetting, window.butAddFromLocalSetting_Click));
            settingsToolbar.Children.Add(CreateRowButton(nameScope, "butResetValueSetting", 3, ResetValueSettingIcon, Strings.ResetValueSetting, window.butResetValueSetting_Click));
            settingsToolbar.Children.Add(CreateMoveButton(nameScope, "butMoveUpSetting", 5, MoveUpIcon, Strings.MoveUp, window.butMoveUpSetting_Click));
            settingsToolbar.Children.Add(CreateMoveButton(nameScope, "butMoveDownSetting", 6, MoveDownIcon, Strings.MoveDown, window.butMoveDownSetting_Click));
            settingsGroupGrid.Children.Add(settingsToolbar);

            // This grid sits in row 1 of a host with "Auto,*,Auto" rows, so it fills the space
            // between the toolbar and the help text. The Name column gets 1* and the Description
            // column 2* of the leftover width.
            var settingsDataGrid = CreateDataGrid(nameScope, "settingsDataGrid", XamlIlHelpers.fff());
            settingsDataGrid.Bind(DataGrid.SelectedIndexProperty, CreateBinding(XamlIlHelpers.ffi()));
            settingsDataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.SettingsGridName,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                Binding = CreateBinding(XamlIlHelpers.ffl())
            });
            // The Type column gets its own display and editing templates, so the editor appears
            // only when a cell enters edit mode.
            settingsDataGrid.Columns.Add(CreateTemplateColumn(serviceProvider, Strings.Type, XamlClosure_393.Build, XamlClosure_394.Build));
            settingsDataGrid.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.SettingsGridDescription,
                Width = new DataGridLength(2, DataGridLengthUnitType.Star),
                Binding = CreateBinding(XamlIlHelpers.ffu())
            });
            settingsGroupGrid.Children.Add(settingsDataGrid);

            // WrapWithOverflow wraps at spaces, but a single word longer than the width runs past
            // the edge rather than breaking.
            var settingsHelp = new TextBlock
            {
                TextWrapping = TextWrapping.WrapWithOverflow,
                Text = Strings.SettingsPropertiesHelp
            };
            Grid.SetRow(settingsHelp, 2);
            BindResource(settingsHelp, TextBlock.ForegroundProperty, "BlackBrush");
            settingsGroupGrid.Children.Add(settingsHelp);

            // Debugging settings
            var debugTab = new TabItem { Header = Strings.DebuggingSettings, FontSize = 14 };
            mainTab.Items.Add(debugTab);

            var debugGroup = new HeaderedContentControl { Header = Strings.GroupInParamsProjectValues };
            Grid.SetRow(debugGroup, 1);
            debugTab.Content = debugGroup;

            var debugGroupGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
            debugGroup.Content = debugGroupGrid;

            // Clear sits at the left and Refresh at the right, with star column 1 between them.
            var debugToolbar = new Grid { ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto") };
            Grid.SetRow(debugToolbar, 0);
            debugToolbar.Children.Add(CreateRowButton(nameScope, "butClearDebugParams", 0, ClearIcon, Strings.Clear, window.butClearDebugParams_Click));
            debugToolbar.Children.Add(CreateRowButton(nameScope, "butRefreshDebugParams", 2, RefreshIcon, Strings.Update, window.butRefreshDebugParams_Click));
            debugGroupGrid.Children.Add(debugToolbar);

            // This grid has no SelectedIndex binding, unlike the three above. Name and type are
            // read-only, so only the 3* Value column can be edited.
            var dataDebugParam = CreateDataGrid(nameScope, "dataDebugParam", XamlIlHelpers.ffx());
            dataDebugParam.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.Name,
                IsReadOnly = true,
                Binding = CreateBinding(XamlIlHelpers.fga())
            });
            dataDebugParam.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.ArgumentCaptionType,
                IsReadOnly = true,
                Binding = CreateBinding(XamlIlHelpers.fgd())
            });
            dataDebugParam.Columns.Add(new DataGridTextColumn
            {
                Header = Strings.Value,
                Width = new DataGridLength(3, DataGridLengthUnitType.Star),
                Binding = CreateBinding(XamlIlHelpers.fgg())
            });
            debugGroupGrid.Children.Add(dataDebugParam);

            var debugHelp = new TextBlock
            {
                TextWrapping = TextWrapping.WrapWithOverflow,
                Text = Strings.DebuggingSettingsHelp
            };
            Grid.SetRow(debugHelp, 2);
            Grid.SetColumnSpan(debugHelp, 2);
            BindResource(debugHelp, TextBlock.ForegroundProperty, "BlackBrush");
            debugGroupGrid.Children.Add(debugHelp);

            // Dialog buttons
            var buttonsGrid = new Grid
            {
                Margin = new Thickness(3),
                ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto")
            };
            Grid.SetRow(buttonsGrid, 1);
            rootGrid.Children.Add(buttonsGrid);

            // Create File Args sits alone in column 0. Star column 1 pushes OK and Cancel to the
            // right.
            var createFileArgsButton = Register(nameScope, "but_createfileargs", new Button
            {
                IsDefault = false,
                MinWidth = 75,
                Content = Strings.CreateFileArgs,
                Margin = new Thickness(10, 5, 10, 5)
            });
            Grid.SetColumn(createFileArgsButton, 0);
            createFileArgsButton.Click += window.but_createfileargs_Click;
            createFileArgsButton.Classes.Add("SquareButtonWithBorderStyle");
            buttonsGrid.Children.Add(createFileArgsButton);

            // IsDefault makes Enter click this button while the dialog has focus.
            var okButton = Register(nameScope, "but_ok", new Button
            {
                IsDefault = true,
                MinWidth = 75,
                Content = "OK",
                Margin = new Thickness(10, 5, 10, 5)
            });
            Grid.SetColumn(okButton, 2);
            okButton.Click += window.but_ok_Click;
            okButton.Classes.Add("SquareButtonWithBorderStyle");
            buttonsGrid.Children.Add(okButton);

            // IsCancel makes Escape click this button, which runs but_cancel_Click like a mouse
            // click.
            var cancelButton = Register(nameScope, "but_cancel", new Button
            {
                IsCancel = true,
                MinWidth = 75,
                Content = Strings.Cancel,
                Margin = new Thickness(10, 5, 10, 5)
            });
            Grid.SetColumn(cancelButton, 3);
            cancelButton.Click += window.but_cancel_Click;
            cancelButton.Classes.Add("SquareButtonWithBorderStyle");
            buttonsGrid.Children.Add(cancelButton);

            // The scope is attached before Complete, and every Register call above must come
            // first, because a completed scope takes no more names. Lookups by name on the window
            // then resolve through this scope.
            NameScope.SetNameScope(window, nameScope);
            nameScope.Complete();
        }

        /// <summary>
        /// Sets Name and registers under the same string, so both the control and the scope agree
        /// on its name. Names must be unique within the one shared scope. Returning the control
        /// keeps the call usable inside a variable initialiser.
        /// </summary>
        private static T Register<T>(INameScope nameScope, string name, T control) where T : Control
        {
            control.Name = name;
            nameScope.Register(name, control);
            return control;
        }

        /// <summary>
        /// Takes the resource observable from the control itself, so the lookup runs from that
        /// control's place in the tree and updates whenever the resource changes.
        /// </summary>
        private static void BindResource(Control control, AvaloniaProperty property, string resourceKey)
        {
            control.Bind(property, control.GetResourceObservable(resourceKey));
        }

        /// <summary>
        /// Builds a one-segment compiled path whose accessor listens for INotifyPropertyChanged.
        /// The target updates when the source raises PropertyChanged for that property, and with no
        /// Source set, the path resolves against the DataContext.
        /// </summary>
        private static CompiledBindingExtension CreateBinding(IPropertyInfo property)
        {
            return new CompiledBindingExtension(new CompiledBindingPathBuilder()
                .Property(property, PropertyInfoAccessorFactory.CreateInpcPropertyAccessor)
                .Build());
        }

        /// <summary>
        /// Makes a bordered toolbar button with an icon and a text label, placed in the given grid
        /// column. The Canvas has a fixed Width of 16 plus 3 px margins on each side, so a 22 px
        /// slot is kept before the text whatever the icon measures.
        /// </summary>
        private static Button CreateRowButton(INameScope nameScope, string name, int column, MaterialIconKind iconKind,
            string text, EventHandler<RoutedEventArgs> click)
        {
            var button = Register(nameScope, name, new Button { Margin = new Thickness(5) });
            Grid.SetColumn(button, column);
            button.Click += click;
            button.Classes.Add("SquareButtonWithBorderStyle");

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            var iconCanvas = new Canvas
            {
                Width = 16,
                Margin = new Thickness(3, 0, 3, 0)
            };
            iconCanvas.Children.Add(new MaterialIcon
            {
                Kind = iconKind,
                Width = 16,
                Height = 16
            });
            panel.Children.Add(iconCanvas);
            panel.Children.Add(new TextBlock
            {
                Text = text,
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center
            });
            button.Content = panel;
            return button;
        }

        /// <summary>
        /// Makes a borderless 20 by 16 button with a 12 by 12 icon. The text goes into a tooltip
        /// instead of a label, and the 8 px right margin spaces the up and down buttons apart.
        /// </summary>
        private static Button CreateMoveButton(INameScope nameScope, string name, int column, MaterialIconKind iconKind,
            string toolTip, EventHandler<RoutedEventArgs> click)
        {
            var button = Register(nameScope, name, new Button
            {
                Width = 20,
                Height = 16,
                Margin = new Thickness(0, 0, 8, 0),
                VerticalAlignment = VerticalAlignment.Center
            });
            Grid.SetColumn(button, column);
            button.Click += click;
            button.Classes.Add("SquareButtonWithoutBorderStyleSmall");
            ToolTip.SetTip(button, toolTip);
            button.Content = new MaterialIcon
            {
                Kind = iconKind,
                Width = 12,
                Height = 12,
                Margin = new Thickness(0)
            };
            return button;
        }

        /// <summary>
        /// Columns are added explicitly by the caller because AutoGenerateColumns is off.
        /// SelectionMode.Single limits the selection to one row at a time. Grid.Row is set to 1, so
        /// each host grid must have a second row under its toolbar for the data grid to fill.
        /// </summary>
        private static DataGrid CreateDataGrid(INameScope nameScope, string name, IPropertyInfo itemsSource)
        {
            var dataGrid = Register(nameScope, name, new DataGrid
            {
                CanUserReorderColumns = false,
                SelectionMode = DataGridSelectionMode.Single,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                GridLinesVisibility = DataGridGridLinesVisibility.All,
                AutoGenerateColumns = false
            });
            Grid.SetRow(dataGrid, 1);
            dataGrid.Bind(DataGrid.ItemsSourceProperty, CreateBinding(itemsSource));
            BindResource(dataGrid, DataGrid.HorizontalGridLinesBrushProperty, "GrayBrush8");
            BindResource(dataGrid, DataGrid.VerticalGridLinesBrushProperty, "GrayBrush8");
            return dataGrid;
        }

        /// <summary>
        /// Each template wraps a deferred factory, so the builder runs with the given service
        /// provider every time a cell needs its control tree. The cell builder is used for display,
        /// and the editing builder only while a cell is being edited.
        /// </summary>
        private static DataGridTemplateColumn CreateTemplateColumn(IServiceProvider serviceProvider, string header,
            Func<IServiceProvider, object> cellBuilder, Func<IServiceProvider, object> editingBuilder)
        {
            return new DataGridTemplateColumn
            {
                Header = header,
                CellTemplate = new Avalonia.Markup.Xaml.Templates.DataTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(cellBuilder, serviceProvider)
                },
                CellEditingTemplate = new Avalonia.Markup.Xaml.Templates.DataTemplate
                {
                    Content = XamlIlRuntimeHelpers.DeferredTransformationFactoryV2<Control>(editingBuilder, serviceProvider)
                }
            };
        }
    }

    #endregion
}
