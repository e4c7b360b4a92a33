/*
 * Builds the selector editor window's whole control tree in code: a two-row toolbar with a
 * thumbnail, row, wildcard, variable, capture, verify and highlight commands above a data grid of
 * selector rows, and a bottom bar of delete, type, OK and Cancel buttons. Each named control is
 * stored in a field, registered in one name scope and wired to its click handler. Bindings read
 * the data context's ThumbImageID, Table and enabled flags.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.Platform;
using DiagramDesigner.Functionality;
using Material.Icons;
using Material.Icons.Avalonia;
using Strings = Languages.Properties.Resources;
using DiagramDesigner.Converters;

namespace ToolboxDesigner.Windows;

public partial class OldSelectorWindow : Window, IControlClosedWindow
{
    /// <summary>
    /// Each field is assigned once in InitializeComponent and registered in the name scope under
    /// the same name.
    /// </summary>
    internal Button butAddRow;
    internal Button butDeleteRow;
    internal Button butPasteClipboard;
    internal DropDownButton butInsertWildcard;
    internal Button butInsertWildcardOneSymbol;
    internal Button butInsertWildcardSeveralSymbol;
    internal Button butInsertWildcardXPath;
    internal Button butInsertWildcardRegex;
    internal Button butInsertBind;
    internal SplitButton Capture;
    internal TextBlock CaptureText;
    internal Button CaptureDefault;
    internal Button CaptureCV;
    internal Button CaptureBreak;
    internal Button butOpenValvaRio;
    internal DropDownButton butInsertVariable;
    internal StackPanel panelInsertVariable;
    internal Button Verify;
    internal SplitButton Highlight;
    internal Button HighlightPath;
    internal DataGrid SelectorDataGrid;
    internal Button DeleteAll;
    internal Button SetVariableType;
    internal Button SetCursorType;
    internal Button Ok;
    internal Button Cancel;

    /// <summary>
    /// Named sets a control's Name and registers it, so the scope is attached to the window and
    /// completed only after every control exists.
    /// </summary>
    private void InitializeComponent()
    {
        var nameScope = new NameScope();

        T Named<T>(T element, string name) where T : StyledElement
        {
            element.Name = name;
            nameScope.Register(name, element);
            return element;
        }

        Icon = new WindowIcon(AssetLoader.Open(new Uri("avares://diagram-designer/Assets/mainicon.ico")));
        WindowStartupLocation = WindowStartupLocation.CenterOwner;
        Named(this, "oldselectorWindow");
        MinWidth = 1180;
        MinHeight = 600;
        Title = Strings.EditSelector;

        var guidToImageConverter = new GuidToImageConverter();
        Resources.Add("GuidToImageConverter", guidToImageConverter);

        var rootGrid = new Grid { RowDefinitions = new RowDefinitions("Auto,*,Auto") };
        Content = rootGrid;

        // Toolbar
        var toolbarGrid = new Grid
        {
            HorizontalAlignment = HorizontalAlignment.Stretch,
            ColumnDefinitions = new ColumnDefinitions("Auto,Auto,*,Auto,Auto,Auto,Auto"),
            RowDefinitions = new RowDefinitions("Auto,Auto")
        };
        Grid.SetRow(toolbarGrid, 0);
        rootGrid.Children.Add(toolbarGrid);

        var thumbImage = new Image { Width = 80, Height = 80 };
        Grid.SetColumn(thumbImage, 0);
        Grid.SetRow(thumbImage, 0);
        Grid.SetRowSpan(thumbImage, 2);
        thumbImage.Bind(Image.SourceProperty, new Binding("ThumbImageID") { Converter = guidToImageConverter });
        ToolTip.SetPlacement(thumbImage, PlacementMode.Top);
        var thumbToolTipImage = new Image
        {
            VerticalAlignment = VerticalAlignment.Center,
            HorizontalAlignment = HorizontalAlignment.Center,
            Stretch = Stretch.Uniform,
            StretchDirection = StretchDirection.DownOnly,
            MaxWidth = 800,
            MaxHeight = 600
        };
        thumbToolTipImage.Bind(Image.SourceProperty, new Binding("ThumbImageID") { Converter = guidToImageConverter });
        ToolTip.SetTip(thumbImage, thumbToolTipImage);
        toolbarGrid.Children.Add(thumbImage);

        butAddRow = Named(new Button { MinWidth = 80, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Stretch }, "butAddRow");
        Grid.SetColumn(butAddRow, 1);
        Grid.SetRow(butAddRow, 0);
        butAddRow.Click += butAddRowDefault_Click;
        BindResource(butAddRow, TemplatedControl.BackgroundProperty, "WhiteBrush");
        butAddRow.Content = CreateIconPanel(MaterialIconKind.Plus, CreateLabel(Strings.AddRow));
        toolbarGrid.Children.Add(butAddRow);

        butDeleteRow = Named(new Button { MinWidth = 80, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Stretch }, "butDeleteRow");
        Grid.SetColumn(butDeleteRow, 1);
        Grid.SetRow(butDeleteRow, 1);
        butDeleteRow.Click += butDeleteRow_Click;
        BindResource(butDeleteRow, TemplatedControl.BackgroundProperty, "WhiteBrush");
        butDeleteRow.Bind(Button.IsEnabledProperty, new Binding("DeleteRowEnabled"));
        butDeleteRow.Content = CreateIconPanel(MaterialIconKind.Delete, CreateLabel(Strings.DeleteRow));
        toolbarGrid.Children.Add(butDeleteRow);

        butPasteClipboard = Named(new Button { MinWidth = 170, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Stretch }, "butPasteClipboard");
        Grid.SetColumn(butPasteClipboard, 3);
        Grid.SetRow(butPasteClipboard, 0);
        butPasteClipboard.Click += butPasteClipboard_Click;
        BindResource(butPasteClipboard, TemplatedControl.BackgroundProperty, "WhiteBrush");
        butPasteClipboard.Content = CreateIconPanel(MaterialIconKind.ContentPaste, CreateLabel(Strings.PasteSelectorClipboard));
        toolbarGrid.Children.Add(butPasteClipboard);

        // Wildcard menu
        butInsertWildcard = Named(new DropDownButton { MinWidth = 170, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Stretch }, "butInsertWildcard");
        Grid.SetColumn(butInsertWildcard, 4);
        Grid.SetRow(butInsertWildcard, 0);
        butInsertWildcard.Classes.Add("DropDownButtonOver");
        butInsertWildcard.Bind(Button.IsEnabledProperty, new Binding("InsertWildcardEnabled"));
        butInsertWildcard.Content = CreateIconPanel(MaterialIconKind.Plus, CreateLabel(Strings.InsertWildcard, VerticalAlignment.Bottom, 12));

        var wildcardPanel = CreateMenuPanel();

        butInsertWildcardOneSymbol = Named(CreateMenuButton(Strings.InsertWildcardOneSymbol), "butInsertWildcardOneSymbol");
        butInsertWildcardOneSymbol.Click += butInsertWildcardOneSymbol_Click;
        wildcardPanel.Children.Add(butInsertWildcardOneSymbol);

        butInsertWildcardSeveralSymbol = Named(CreateMenuButton(Strings.InsertWildcardSeveralSymbol), "butInsertWildcardSeveralSymbol");
        butInsertWildcardSeveralSymbol.Click += butInsertWildcardSeveralSymbol_Click;
        wildcardPanel.Children.Add(butInsertWildcardSeveralSymbol);

        butInsertWildcardXPath = Named(CreateMenuButton(Strings.InsertWildcardXPath), "butInsertWildcardXPath");
        butInsertWildcardXPath.Click += butInsertWildcardXPath_Click;
        ToolTip.SetTip(butInsertWildcardXPath, Strings.InsertWildcardXPathToolTip);
        wildcardPanel.Children.Add(butInsertWildcardXPath);

        butInsertWildcardRegex = Named(CreateMenuButton(Strings.InsertWildcardRegex), "butInsertWildcardRegex");
        butInsertWildcardRegex.Click += butInsertWildcardRegex_Click;
        ToolTip.SetTip(butInsertWildcardRegex, Strings.InsertWildcardRegexToolTip);
        wildcardPanel.Children.Add(butInsertWildcardRegex);

        butInsertBind = Named(CreateMenuButton(Strings.InsertBind), "butInsertBind");
        butInsertBind.Click += butInsertBind_Click;
        ToolTip.SetTip(butInsertBind, Strings.InsertBindToolTip);
        wildcardPanel.Children.Add(butInsertBind);

        butInsertWildcard.Flyout = CreateFlyout(wildcardPanel);
        toolbarGrid.Children.Add(butInsertWildcard);

        // Capture
        var captureGrid = new Grid { ColumnDefinitions = new ColumnDefinitions("*,Auto") };
        Grid.SetColumn(captureGrid, 5);
        Grid.SetRow(captureGrid, 0);
        Grid.SetColumnSpan(captureGrid, 2);

        Capture = Named(new SplitButton { MinWidth = 80, Margin = new Thickness(6) }, "Capture");
        Grid.SetColumn(Capture, 0);
        Capture.Click += VerifyCapture_Click;
        Capture.Classes.Add("SplitButtonOver");
        CaptureText = Named(CreateLabel(Strings.CaptureDefault, VerticalAlignment.Center, 12), "CaptureText");
        Capture.Content = CreateIconPanel(MaterialIconKind.Application, CaptureText);

        var capturePanel = CreateMenuPanel();

        CaptureDefault = Named(CreateMenuButton(CreateIconPanel(MaterialIconKind.Application, CreateLabel(Strings.CaptureDefault))), "CaptureDefault");
        CaptureDefault.Click += VerifyCaptureDefault_Click;
        capturePanel.Children.Add(CaptureDefault);

        CaptureCV = Named(CreateMenuButton(CreateIconPanel(MaterialIconKind.Application, CreateLabel(Strings.CaptureCV))), "CaptureCV");
        CaptureCV.Click += VerifyCaptureCV_Click;
        capturePanel.Children.Add(CaptureCV);

        Capture.Flyout = CreateFlyout(capturePanel);
        captureGrid.Children.Add(Capture);

        CaptureBreak = Named(new Button
        {
            MinWidth = 16,
            Margin = new Thickness(5),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalContentAlignment = VerticalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch
        }, "CaptureBreak");
        CaptureBreak.Click += CaptureBreak_Click;
        Grid.SetColumn(CaptureBreak, 1);
        ToolTip.SetTip(CaptureBreak, Strings.CaptureBreak);
        BindResource(CaptureBreak, TemplatedControl.BackgroundProperty, "WhiteBrush");
        CaptureBreak.Content = CreateIconPanel(MaterialIconKind.Close);
        captureGrid.Children.Add(CaptureBreak);

        toolbarGrid.Children.Add(captureGrid);

        butOpenValvaRio = Named(new Button { MinWidth = 170, Margin = new Thickness(5), HorizontalAlignment = HorizontalAlignment.Stretch }, "butOpenValvaRio");
        Grid.SetColumn(butOpenValvaRio, 3);
        Grid.SetRow(butOpenValvaRio, 1);
        butOpenValvaRio.Click += butOpenValvaRio_Click;
        BindResource(butOpenValvaRio, TemplatedControl.BackgroundProperty, "WhiteBrush");
        butOpenValvaRio.Content = CreateIconPanel(MaterialIconKind.OpenInNew, CreateLabel(Strings.OpenValvaRio));
        toolbarGrid.Children.Add(butOpenValvaRio);

        // Variable menu
        butInsertVariable = Named(new DropDownButton { MinWidth = 170, Margin = new Thickness(5) }, "butInsertVariable");
        Grid.SetColumn(butInsertVariable, 4);
        Grid.SetRow(butInsertVariable, 1);
        butInsertVariable.Classes.Add("DropDownButtonOver");
        butInsertVariable.Bind(Button.IsEnabledProperty, new Binding("InsertVariableEnabled"));
        butInsertVariable.Content = CreateIconPanel(MaterialIconKind.Plus, CreateLabel(Strings.InsertVariable, VerticalAlignment.Bottom, 12));
        ToolTip.SetTip(butInsertVariable, new TextBlock
        {
            Text = Strings.InsertVariableToolTip,
            TextWrapping = TextWrapping.Wrap,
            MaxWidth = 300
        });

        panelInsertVariable = Named(CreateMenuPanel(), "panelInsertVariable");
        var variableScrollViewer = new ScrollViewer
        {
            Height = 200,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            Content = panelInsertVariable
        };
        butInsertVariable.Flyout = CreateFlyout(variableScrollViewer);
        toolbarGrid.Children.Add(butInsertVariable);

        Verify = Named(new Button { MinWidth = 80, Margin = new Thickness(5) }, "Verify");
        Grid.SetColumn(Verify, 5);
        Grid.SetRow(Verify, 1);
        Verify.Click += VerifySelector_Click;
        BindResource(Verify, TemplatedControl.BackgroundProperty, "WhiteBrush");
        Verify.Content = CreateIconPanel(MaterialIconKind.AccountCheck, CreateLabel(Strings.Verify));
        toolbarGrid.Children.Add(Verify);

        // Highlight
        Highlight = Named(new SplitButton { MinWidth = 80, Margin = new Thickness(6) }, "Highlight");
        Grid.SetColumn(Highlight, 6);
        Grid.SetRow(Highlight, 1);
        Highlight.Click += HighligthSelector_Click;
        Highlight.Classes.Add("SplitButtonOver");
        Highlight.Content = CreateIconPanel(MaterialIconKind.Eye, CreateLabel(Strings.Highlight, VerticalAlignment.Center, 12));

        HighlightPath = Named(CreateMenuButton(CreateIconPanel(MaterialIconKind.Eye, CreateLabel(Strings.HighlightPath))), "HighlightPath");
        HighlightPath.Click += HighligthSelectorFast_Click;
        Highlight.Flyout = CreateFlyout(HighlightPath);
        toolbarGrid.Children.Add(Highlight);

        // Selector rows
        SelectorDataGrid = Named(new DataGrid
        {
            AutoGenerateColumns = false,
            ColumnWidth = new DataGridLength(1, DataGridLengthUnitType.Star),
            FontSize = 12,
            MinColumnWidth = 40,
            GridLinesVisibility = DataGridGridLinesVisibility.All,
            CanUserResizeColumns = true,
            VerticalAlignment = VerticalAlignment.Stretch,
            SelectionMode = DataGridSelectionMode.Single
        }, "SelectorDataGrid");
        SelectorDataGrid.Loaded += SelectorDataGrid_Loaded;
        // the rows as DataRowView, which the cells (their Row) and the row buttons (SelectedItem) read
        SelectorDataGrid.Bind(DataGrid.ItemsSourceProperty, new Binding("Table.DefaultView"));
        Grid.SetRow(SelectorDataGrid, 1);
        ScrollViewer.SetVerticalScrollBarVisibility(SelectorDataGrid, ScrollBarVisibility.Auto);
        ScrollViewer.SetHorizontalScrollBarVisibility(SelectorDataGrid, ScrollBarVisibility.Disabled);
        BindResource(SelectorDataGrid, DataGrid.HorizontalGridLinesBrushProperty, "GrayBrush8");
        BindResource(SelectorDataGrid, DataGrid.VerticalGridLinesBrushProperty, "GrayBrush8");
        SelectorDataGrid.SelectionChanged += SelectorDataGrid_SelectionChanged;
        rootGrid.Children.Add(SelectorDataGrid);

        // Bottom buttons
        var bottomGrid = new Grid
        {
            Margin = new Thickness(10),
            ColumnDefinitions = new ColumnDefinitions("*,Auto")
        };
        Grid.SetRow(bottomGrid, 2);
        rootGrid.Children.Add(bottomGrid);

        var leftPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Left };
        Grid.SetColumn(leftPanel, 0);
        bottomGrid.Children.Add(leftPanel);

        DeleteAll = Named(new Button { Content = Strings.DeleteSelector, Margin = new Thickness(5, 0, 5, 0) }, "DeleteAll");
        DeleteAll.Click += DeleteAll_Click;
        leftPanel.Children.Add(DeleteAll);

        SetVariableType = Named(new Button { Content = Strings.SetVariableType, Margin = new Thickness(5, 0, 5, 0) }, "SetVariableType");
        SetVariableType.Click += SetVariableType_Click;
        leftPanel.Children.Add(SetVariableType);

        SetCursorType = Named(new Button { Content = Strings.SetCursorType, Margin = new Thickness(5, 0, 5, 0) }, "SetCursorType");
        SetCursorType.Click += SetCursorType_Click;
        leftPanel.Children.Add(SetCursorType);

        var rightPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
        Grid.SetColumn(rightPanel, 1);
        bottomGrid.Children.Add(rightPanel);

        Ok = Named(new Button { IsDefault = true, Width = 80, Content = "OK", Margin = new Thickness(5, 0, 5, 0) }, "Ok");
        Ok.Click += Ok_Click;
        rightPanel.Children.Add(Ok);

        Cancel = Named(new Button { IsCancel = true, Width = 80, Content = Strings.Cancel, Margin = new Thickness(5, 0, 5, 0) }, "Cancel");
        Cancel.Click += Cancel_Click;
        rightPanel.Children.Add(Cancel);

        NameScope.SetNameScope(this, nameScope);
        nameScope.Complete();
    }

    /// <summary>
    /// Binds to the resource observable, so the property follows the resource lookup and updates if
    /// the resource changes later.
    /// </summary>
    private static void BindResource(Control control, AvaloniaProperty property, string key)
    {
        control.Bind(property, control.GetResourceObservable(key));
    }

    private static TextBlock CreateLabel(string text, VerticalAlignment verticalAlignment = VerticalAlignment.Center, double? fontSize = null)
    {
        var label = new TextBlock
        {
            Text = text,
            VerticalAlignment = verticalAlignment,
            HorizontalAlignment = HorizontalAlignment.Center
        };
        if (fontSize.HasValue)
            label.FontSize = fontSize.Value;
        return label;
    }

    /// <summary>
    /// The fixed 16-wide canvas keeps icons aligned, and with no label the button shows only the
    /// icon, as for CaptureBreak.
    /// </summary>
    private static StackPanel CreateIconPanel(MaterialIconKind kind, TextBlock? label = null)
    {
        var panel = new StackPanel { Orientation = Orientation.Horizontal };
        var iconCanvas = new Canvas { Width = 16, Margin = new Thickness(3, 0, 3, 0) };
        iconCanvas.Children.Add(new MaterialIcon { Kind = kind, Width = 16, Height = 16 });
        panel.Children.Add(iconCanvas);
        if (label != null)
            panel.Children.Add(label);
        return panel;
    }

    private static StackPanel CreateMenuPanel()
    {
        var panel = new StackPanel { Orientation = Orientation.Vertical };
        BindResource(panel, Panel.BackgroundProperty, "WhiteBrush");
        return panel;
    }

    /// <summary>
    /// Menu entries are left-aligned and skipped by Tab focus.
    /// </summary>
    private static Button CreateMenuButton(object content)
    {
        var button = new Button
        {
            HorizontalContentAlignment = HorizontalAlignment.Left,
            IsTabStop = false,
            MinWidth = 80,
            Content = content,
            Margin = new Thickness(5, 0, 5, 0)
        };
        button.Classes.Add("SquareButtonWithoutBorderStyle");
        return button;
    }

    /// <summary>
    /// Every dropdown menu opens below its button.
    /// </summary>
    private static Flyout CreateFlyout(object content)
    {
        var flyout = new Flyout { Placement = PlacementMode.Bottom, Content = content };
        flyout.FlyoutPresenterClasses.Add("CornerRadius");
        return flyout;
    }
}
