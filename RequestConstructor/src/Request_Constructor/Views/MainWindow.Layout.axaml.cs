/*
 * Builds the main window's entire visual tree in code: size and title, light and dark brush
 * palettes, window-wide styles, and the controls of a request editor. InitializeComponent drives
 * everything: it sets window properties, installs the theme dictionaries and styles, then calls
 * BuildLayout. BuildLayout assembles the request bar, the tabbed request editor, a row splitter
 * and the response area through smaller builders and factory helpers. Each named control is stored
 * in an internal field and registered in one shared NameScope, which is attached to the window and
 * completed only once the tree exists. Themed colors come from DynamicResource bindings keyed into
 * the palette, and the event handlers attached here carry the window's behaviour.
 */
using System;
using System.IO.Pipes;
using System.Linq;
using System.Net.Http.Headers;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Platform;
using Avalonia.Platform.Storage;
using Avalonia.Styling;
using Microsoft.Win32;
using Newtonsoft.Json;
using RestSharp;
using Avalonia.Controls.Primitives;
using System.Collections.Concurrent;
using AppResources = Request_Constructor.Properties.Resources;


namespace Request_Constructor.Views;

public partial class MainWindow : Window
{
    /// <summary>
    /// Each entry pairs a resource key with its light and dark hex color. BuildThemeResources turns
    /// both into brushes under the same key, so a DynRes lookup of any listed key succeeds in
    /// either theme. A new key needs both colors, and each string must be accepted by Color.Parse,
    /// or building the window throws.
    /// </summary>
    private static readonly (string Key, string Light, string Dark)[] ThemeBrushes =
    {
        ("AppWindowBg", "#F5F5F5", "#1E1E1E"),
        ("AppEditorBg", "#FFFFFF", "#252526"),
        ("AppButtonBg", "#F0F0F0", "#2D2D30"),
        ("AppButtonBorder", "#C8C8C8", "#3F3F46"),
        ("AppButtonHoverBg", "#E5F1FB", "#3E3E40"),
        ("AppButtonHoverBorder", "#0078D7", "#007ACC"),
        ("AppButtonText", "#1E1E1E", "#F1F1F1"),
        ("AppInputBg", "#FFFFFF", "#2D2D30"),
        ("AppInputBorder", "#C8C8C8", "#3F3F46"),
        ("AppInputFocusBorder", "#0078D7", "#007ACC"),
        ("AppTextPrimary", "#1E1E1E", "#F1F1F1"),
        ("AppAccent", "#0078D7", "#3794FF"),
        ("AppGridLines", "#E0E0E0", "#3F3F46"),
        ("AppGridHeaderBg", "#F0F0F0", "#2D2D30"),
        ("AppGridHeaderText", "#1E1E1E", "#F1F1F1"),
        ("AppGroupBoxBorder", "#C8C8C8", "#3F3F46"),
        ("AppSplitterBg", "#D0D0D0", "#3F3F46")
    };

    /// <summary>
    /// Controls created by the builders below, each also registered in the window's NameScope under
    /// the same name as its field. They stay null until InitializeComponent has run.
    /// </summary>
    internal Grid gsSplitter;
    internal ComboBox TypeQue;
    internal TextBox tbxURL;
    internal Button btnSend;
    internal Image SendIcon;
    internal TextBlock txtSEND;
    internal Button But2;
    internal Image But2Icon;
    internal TabControl TabCont1;
    internal TabItem tbParam;
    internal DataGrid dbGreedParams0;
    internal TextBox txtParam0;
    internal DataGrid dbGreedParams1;
    internal TextBox txtParam1;
    internal TabItem tbBody;
    internal RadioButton bdnone;
    internal RadioButton bdform_data;
    internal RadioButton bdx_www_form_urlencoded;
    internal RadioButton bdraw;
    internal TextBlock lblClearBody;
    internal DataGrid dbGreedParams2;
    internal TextBox txtParam2;
    internal DataGrid dbGreedParams3;
    internal TextBox txtTimeoute;
    internal TextBox txtMaxAutomaticRedirections;
    internal CheckBox chkSSLVer;
    internal CheckBox chkPreAuthenticate;
    internal Border brBordPreAth;
    internal TextBox PreUser;
    internal TextBox PrePass;
    internal Button btnSave;
    internal Image SaveIcon;
    internal Button btnLoad;
    internal Image OpenIcon;
    internal Button btnClearAll;
    internal Image CleanAllIcon;
    internal Button btnVisRej;
    internal Border GroupResp;
    internal TextBox txtResponse;

    /// <summary>
    /// The order at the end matters. Every Register call made while BuildLayout runs adds a name to
    /// the local scope. Only after the whole tree exists is that scope attached to the window and
    /// completed, after which it accepts no more names.
    /// </summary>
    private void InitializeComponent()
    {
        var names = new NameScope();

        Register(names, this, "MWindows");
        Title = AppResources.MWindows;
        Height = 700;
        Width = 1040;
        MinHeight = 500;
        MinWidth = 800;
        this.Bind(BackgroundProperty, DynRes("AppWindowBg"));
        Loaded += Window_Loaded;
        Closing += Window_Closing;

        Resources = BuildThemeResources();
        AddWindowStyles();
        Content = BuildLayout(names);

        NameScope.SetNameScope(this, names);
        names.Complete();
    }

    /// <summary>
    /// Each call creates a new extension object. Binding a property to it resolves the key through
    /// the resource tree at runtime and resolves it again when the theme variant changes, which is
    /// what lets the ThemeBrushes palette switch live.
    /// </summary>
    private static DynamicResourceExtension DynRes(string key) => new DynamicResourceExtension(key);

    /// <summary>
    /// Sets Name and registers in one step, so the control's Name and its scope entry stay
    /// identical. Returning the element lets the call sit inline in a field assignment. Registering
    /// a name that is already held by a different element throws.
    /// </summary>
    private static T Register<T>(INameScope names, T element, string name) where T : StyledElement
    {
        element.Name = name;
        names.Register(name, element);
        return element;
    }

    /// <summary>
    /// Produces one dictionary whose ThemeDictionaries hold a light and a dark sub-dictionary with
    /// identical keys; Avalonia picks the one matching the active ThemeVariant. For example,
    /// AppWindowBg resolves to #F5F5F5 under Light and to #1E1E1E under Dark.
    /// </summary>
    private static ResourceDictionary BuildThemeResources()
    {
        var resources = new ResourceDictionary();
        var light = new ResourceDictionary();
        var dark = new ResourceDictionary();

        foreach (var (key, lightColor, darkColor) in ThemeBrushes)
        {
            light[key] = new SolidColorBrush(Color.Parse(lightColor));
            dark[key] = new SolidColorBrush(Color.Parse(darkColor));
        }

        resources.ThemeDictionaries[ThemeVariant.Light] = light;
        resources.ThemeDictionaries[ThemeVariant.Dark] = dark;
        return resources;
    }

    /// <summary>
    /// Window-level styles that apply to every matching descendant. A value set locally on a
    /// control takes precedence over these setters; txtResponse's transparent background is one
    /// example.
    /// </summary>
    private void AddWindowStyles()
    {
        Styles.Add(new Style(x => x.OfType<TabControl>())
        {
            Setters = { new Setter(TemplatedControl.PaddingProperty, new Thickness(0)) }
        });

        Styles.Add(new Style(x => x.OfType<TabItem>())
        {
            Setters =
            {
                new Setter(TemplatedControl.FontSizeProperty, 13d),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.Normal),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(12, 5, 12, 5)),
                new Setter(Layoutable.MinHeightProperty, 28d),
                new Setter(TemplatedControl.BackgroundProperty, Brushes.Transparent),
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppTextPrimary")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(Layoutable.MarginProperty, new Thickness(0, 0, 4, 0))
            }
        });

        Styles.Add(new Style(x => x.OfType<TabItem>().Class(":pointerover"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, DynRes("AppButtonHoverBg")),
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppAccent"))
            }
        });

        Styles.Add(new Style(x => x.OfType<TabItem>().Class(":selected"))
        {
            Setters =
            {
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppAccent")),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(0)),
                new Setter(TemplatedControl.BorderBrushProperty, Brushes.Transparent)
            }
        });

        // Hides the selection pipe inside the TabItem template, so a selected tab is marked only
        // by the accent foreground and semibold weight from the :selected style above.
        Styles.Add(new Style(x => x.OfType<TabItem>().Template().OfType<Border>().Name("PART_SelectedPipe"))
        {
            Setters =
            {
                new Setter(Visual.IsVisibleProperty, false),
                new Setter(Layoutable.HeightProperty, 0d)
            }
        });

        // Repeats the rule for the :selected state, so the pipe stays hidden and zero-height while
        // a tab is selected as well.
        Styles.Add(new Style(x => x.OfType<TabItem>().Class(":selected").Template().OfType<Border>().Name("PART_SelectedPipe"))
        {
            Setters =
            {
                new Setter(Visual.IsVisibleProperty, false),
                new Setter(Layoutable.HeightProperty, 0d)
            }
        });

        // Shared look for every button given the toolBtn class: a fixed 25-pixel height, themed
        // background, border and text, and a hand cursor.
        Styles.Add(new Style(x => x.OfType<Button>().Class("toolBtn"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, DynRes("AppButtonBg")),
                new Setter(TemplatedControl.BorderBrushProperty, DynRes("AppButtonBorder")),
                new Setter(TemplatedControl.BorderThicknessProperty, new Thickness(1)),
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(3)),
                new Setter(Layoutable.HeightProperty, 25d),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 2, 8, 2)),
                new Setter(ContentControl.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppButtonText")),
                new Setter(InputElement.CursorProperty, new Cursor(StandardCursorType.Hand))
            }
        });

        // Hover state for toolBtn buttons; it swaps only the background and border brushes, so the
        // text color stays as set above.
        Styles.Add(new Style(x => x.OfType<Button>().Class("toolBtn").Class(":pointerover"))
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, DynRes("AppButtonHoverBg")),
                new Setter(TemplatedControl.BorderBrushProperty, DynRes("AppButtonHoverBorder"))
            }
        });

        Styles.Add(new Style(x => x.OfType<TextBox>())
        {
            Setters =
            {
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(3)),
                new Setter(Layoutable.MinHeightProperty, 26d),
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(6, 2, 6, 2)),
                new Setter(TemplatedControl.BackgroundProperty, DynRes("AppInputBg")),
                new Setter(TemplatedControl.BorderBrushProperty, DynRes("AppInputBorder")),
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppTextPrimary"))
            }
        });

        Styles.Add(new Style(x => x.OfType<TextBox>().Class(":focus"))
        {
            Setters = { new Setter(TemplatedControl.BorderBrushProperty, DynRes("AppInputFocusBorder")) }
        });

        // Matches only multiline boxes (AcceptsReturn true), meaning the raw editors and the
        // response box. They get top-aligned text, even padding and the editor background in place
        // of the centred single-line look from the general TextBox style.
        Styles.Add(new Style(x => x.OfType<TextBox>().PropertyEquals(TextBox.AcceptsReturnProperty, true))
        {
            Setters =
            {
                new Setter(TextBox.VerticalContentAlignmentProperty, VerticalAlignment.Top),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(6)),
                new Setter(TemplatedControl.BackgroundProperty, DynRes("AppEditorBg")),
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppTextPrimary"))
            }
        });

        Styles.Add(new Style(x => x.OfType<ComboBox>())
        {
            Setters =
            {
                new Setter(TemplatedControl.CornerRadiusProperty, new CornerRadius(3)),
                new Setter(Layoutable.MinHeightProperty, 26d),
                new Setter(ComboBox.VerticalContentAlignmentProperty, VerticalAlignment.Center),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 2, 8, 2)),
                new Setter(TemplatedControl.BackgroundProperty, DynRes("AppInputBg")),
                new Setter(TemplatedControl.BorderBrushProperty, DynRes("AppInputBorder")),
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppTextPrimary"))
            }
        });

        // Header cells of all four DataGrids use the themed header brushes and semibold text.
        Styles.Add(new Style(x => x.OfType<DataGridColumnHeader>())
        {
            Setters =
            {
                new Setter(TemplatedControl.BackgroundProperty, DynRes("AppGridHeaderBg")),
                new Setter(TemplatedControl.ForegroundProperty, DynRes("AppGridHeaderText")),
                new Setter(TemplatedControl.FontWeightProperty, FontWeight.SemiBold),
                new Setter(TemplatedControl.PaddingProperty, new Thickness(8, 3, 8, 3)),
                new Setter(Layoutable.MinHeightProperty, 26d)
            }
        });
    }

    /// <summary>
    /// Root grid rows: request bar (Auto), request tabs (star, minimum 200), a 6-pixel splitter
    /// row, and the response area (star, minimum 130). Both star rows start with equal shares, and
    /// dragging the splitter trades height between them within those minimums.
    /// </summary>
    private Control BuildLayout(INameScope names)
    {
        gsSplitter = Register(names, new Grid
        {
            Margin = new Thickness(10, 8, 10, 10),
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(1, GridUnitType.Star) { MinHeight = 200 },
                new RowDefinition(6, GridUnitType.Pixel),
                new RowDefinition(1, GridUnitType.Star) { MinHeight = 130 }
            }
        }, "gsSplitter");
        // Grid_SizeChanged is attached to this root grid rather than to the window, so it runs
        // whenever the grid's size changes.
        gsSplitter.SizeChanged += Grid_SizeChanged;

        // Each builder sets its own Grid.Row, so the order of these Children.Add calls affects
        // only drawing order, not placement.
        gsSplitter.Children.Add(BuildRequestBar(names));
        gsSplitter.Children.Add(BuildRequestTabs(names));

        // ResizeDirection Rows makes this splitter move height between the rows above and below it
        // rather than between columns.
        var splitter = new GridSplitter
        {
            Height = 4,
            HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(0, 4, 0, 0),
            ResizeDirection = GridResizeDirection.Rows,
            Cursor = new Cursor(StandardCursorType.SizeNorthSouth)
        };
        splitter.Bind(BackgroundProperty, DynRes("AppSplitterBg"));
        Grid.SetRow(splitter, 2);
        gsSplitter.Children.Add(splitter);

        gsSplitter.Children.Add(BuildResponseArea(names));
        return gsSplitter;
    }

    /// <summary>
    /// Column layout Auto,*,Auto,Auto: the method picker and both buttons size to their content,
    /// and the URL box takes whatever width remains, so only the URL box grows with the window.
    /// </summary>
    private Control BuildRequestBar(INameScope names)
    {
        var bar = new Grid
        {
            Margin = new Thickness(0, 0, 0, 8),
            ColumnDefinitions = new ColumnDefinitions("Auto,*,Auto,Auto")
        };
        Grid.SetRow(bar, 0);

        TypeQue = Register(names, new ComboBox
        {
            Width = 95,
            Height = 26,
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 12
        }, "TypeQue");
        // Adds seven method names as plain string content; SelectedIndex 0 preselects Get.
        foreach (var method in new[] { "Get", "Post", "Put", "Patch", "Delete", "Head", "Options" })
        {
            TypeQue.Items.Add(new ComboBoxItem { Content = method });
        }
        TypeQue.SelectedIndex = 0;
        Grid.SetColumn(TypeQue, 0);
        bar.Children.Add(TypeQue);

        tbxURL = Register(names, new TextBox
        {
            Margin = new Thickness(6, 0, 8, 0),
            Height = 26,
            VerticalAlignment = VerticalAlignment.Center,
            FontSize = 13
        }, "tbxURL");
        Grid.SetColumn(tbxURL, 1);
        bar.Children.Add(tbxURL);

        // The send button's icon and caption are both kept in fields (SendIcon, txtSEND), so they
        // stay reachable after construction.
        SendIcon = Register(names, CreateIcon("Rocket.png"), "SendIcon");
        txtSEND = Register(names, CreateCaption(AppResources.txtSEND), "txtSEND");
        btnSend = Register(names, new Button
        {
            Classes = { "toolBtn" },
            Margin = new Thickness(0, 0, 6, 0),
            Content = CreateIconContent(SendIcon, txtSEND, 5)
        }, "btnSend");
        btnSend.Click += btnSend_Click;
        Grid.SetColumn(btnSend, 2);
        bar.Children.Add(btnSend);

        // Built the same way as btnSend, except that the caption TextBlock is created inline and
        // not stored in a field.
        But2Icon = Register(names, CreateIcon("Block.png"), "But2Icon");
        But2 = Register(names, new Button
        {
            Classes = { "toolBtn" },
            Content = CreateIconContent(But2Icon, CreateCaption(AppResources.But2), 5)
        }, "But2");
        But2.Click += But2_Click;
        Grid.SetColumn(But2, 3);
        bar.Children.Add(But2);

        return bar;
    }

    /// <summary>
    /// Single-cell grid in which the TabControl, a left-offset row of Save, Load and Clear buttons,
    /// and the right-aligned btnVisRej all overlap. The buttons are top-aligned, so they sit in the
    /// strip beside the tab headers rather than over the tab content.
    /// </summary>
    private Control BuildRequestTabs(INameScope names)
    {
        var area = new Grid();
        Grid.SetRow(area, 1);

        TabCont1 = Register(names, new TabControl(), "TabCont1");
        // Tabs are added in order with Tag strings "0" to "4", which travel alongside the
        // localized header text.
        TabCont1.SelectionChanged += TabCont1_SelectionChanged;

        // Params and Headers each stack a DataGrid and a hidden raw TextBox in the same grid cell,
        // so the grid shows first and switching views means flipping IsVisible. Because the same
        // CellEditEnding, Loaded and TextChanged handlers serve several controls, each call
        // receives the specific control as its sender.
        dbGreedParams0 = CreateParamsGrid(names, "dbGreedParams0");
        dbGreedParams0.CellEditEnding += dbGreedParams_CellEditEnding;
        dbGreedParams0.Loaded += dbGreedParams1_Loaded;
        txtParam0 = CreateRawEditor(names, "txtParam0");
        txtParam0.TextChanged += txtParam0_TextChanged;
        tbParam = Register(names, CreateTab(AppResources.Params, "0",
            new Grid { Margin = new Thickness(0, 6, 0, 0), Children = { dbGreedParams0, txtParam0 } }), "tbParam");
        TabCont1.Items.Add(tbParam);

        dbGreedParams1 = CreateParamsGrid(names, "dbGreedParams1");
        dbGreedParams1.CellEditEnding += dbGreedParams_CellEditEnding;
        dbGreedParams1.Loaded += dbGreedParams1_Loaded;
        txtParam1 = CreateRawEditor(names, "txtParam1");
        txtParam1.TextChanged += txtParam0_TextChanged;
        // The Headers tab is created inline and not kept in a field, unlike tbParam and tbBody.
        TabCont1.Items.Add(CreateTab(AppResources.Headers, "1",
            new Grid { Margin = new Thickness(0, 6, 0, 0), Children = { dbGreedParams1, txtParam1 } }));

        tbBody = Register(names, CreateTab(AppResources.Body, "2", BuildBodyContent(names)), "tbBody");
        TabCont1.Items.Add(tbBody);

        // The proxy grid differs from the others: automatic column generation is turned off, it
        // has its own edit-ending and loaded handlers, and its tab has no raw text editor.
        dbGreedParams3 = CreateParamsGrid(names, "dbGreedParams3");
        dbGreedParams3.AutoGenerateColumns = false;
        dbGreedParams3.CellEditEnding += dbGreedParams_CellEditEndingProxy;
        dbGreedParams3.Loaded += dbGreedParams1Proxy_Loaded;
        TabCont1.Items.Add(CreateTab(AppResources.Proxy, "3",
            new Grid { Margin = new Thickness(0, 6, 0, 0), Children = { dbGreedParams3 } }));

        TabCont1.Items.Add(CreateTab(AppResources.Setting, "4", BuildSettingsContent(names)));

        area.Children.Add(TabCont1);

        SaveIcon = Register(names, CreateIcon("Save.png"), "SaveIcon");
        btnSave = Register(names, new Button
        {
            Classes = { "toolBtn" },
            Content = CreateIconContent(SaveIcon, CreateCaption(AppResources.btnSave), 4)
        }, "btnSave");
        btnSave.Click += btnSave_Click;

        OpenIcon = Register(names, CreateIcon("Open.png"), "OpenIcon");
        btnLoad = Register(names, new Button
        {
            Classes = { "toolBtn" },
            Content = CreateIconContent(OpenIcon, CreateCaption(AppResources.btnLoad), 4)
        }, "btnLoad");
        btnLoad.Click += btnLoad_Click;

        CleanAllIcon = Register(names, CreateIcon("CleanAll.png"), "CleanAllIcon");
        btnClearAll = Register(names, new Button
        {
            Classes = { "toolBtn" },
            Content = CreateIconContent(CleanAllIcon, CreateCaption(AppResources.btnClearAll), 4)
        }, "btnClearAll");
        btnClearAll.Click += btnClearAll_Click;

        // The 420-pixel left margin places this row to the right of the tab headers; it stays
        // clear of them only while the headers fit within that width.
        area.Children.Add(new StackPanel
        {
            Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(420, 1, 0, 0),
            Spacing = 6,
            Children = { btnSave, btnLoad, btnClearAll }
        });

        // Fixed 96-pixel width, right-aligned at the top of the same cell. Its content is a plain
        // localized string rather than an icon-and-caption pair.
        btnVisRej = Register(names, new Button
        {
            Classes = { "toolBtn" },
            HorizontalAlignment = HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(0, 1, 0, 0),
            Width = 96,
            Content = AppResources.btnVisRej,
            FontSize = 12
        }, "btnVisRej");
        btnVisRej.Click += btnVisRej_Click;
        area.Children.Add(btnVisRej);

        return area;
    }

    /// <summary>
    /// Row 0 holds the body-kind radio buttons and the clear link. Row 1 overlays dbGreedParams2
    /// and the hidden txtParam2 in one cell, just like the Params and Headers tabs.
    /// </summary>
    private Control BuildBodyContent(INameScope names)
    {
        var body = new Grid
        {
            Margin = new Thickness(0, 6, 0, 0),
            RowDefinitions = new RowDefinitions("Auto,*")
        };

        // The four radio buttons share one parent panel and have no GroupName, so Avalonia treats
        // them as one exclusive group. bdnone is checked before any IsCheckedChanged handler is
        // attached, so RadioButton_Checked does not run for this initial state. Tags "0" to "3"
        // follow display order.
        bdnone = Register(names, CreateBodyKind(AppResources.bdnone, "0"), "bdnone");
        bdnone.IsChecked = true;
        bdform_data = Register(names, CreateBodyKind("form-data", "1"), "bdform_data");
        bdx_www_form_urlencoded = Register(names, CreateBodyKind("x-www-form-urlencoded", "2"), "bdx_www_form_urlencoded");
        bdraw = Register(names, CreateBodyKind(AppResources.bdraw, "3"), "bdraw");
        foreach (var kind in new[] { bdnone, bdform_data, bdx_www_form_urlencoded, bdraw })
        {
            // IsCheckedChanged fires on both check and uncheck. Picking another kind therefore
            // calls RadioButton_Checked twice: once for the button losing the check and once for
            // the button gaining it.
            kind.IsCheckedChanged += RadioButton_Checked;
        }

        // Acts as a link rather than a button: it uses the accent brush and a hand cursor and
        // reacts to PointerPressed, which fires for a press of any pointer button.
        lblClearBody = Register(names, new TextBlock
        {
            Text = AppResources.lblClearBody,
            VerticalAlignment = VerticalAlignment.Center,
            Margin = new Thickness(14, 0, 0, 0),
            FontSize = 13,
            Cursor = new Cursor(StandardCursorType.Hand)
        }, "lblClearBody");
        lblClearBody.Bind(TextBlock.ForegroundProperty, DynRes("AppAccent"));
        lblClearBody.PointerPressed += lblClearBody_PointerPressed;

        var kinds = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 16,
            Margin = new Thickness(4, 4, 0, 8),
            VerticalAlignment = VerticalAlignment.Center,
            Children = { bdnone, bdform_data, bdx_www_form_urlencoded, bdraw, lblClearBody }
        };
        Grid.SetRow(kinds, 0);
        body.Children.Add(kinds);

        dbGreedParams2 = CreateParamsGrid(names, "dbGreedParams2");
        dbGreedParams2.CellEditEnding += dbGreedParams_CellEditEnding;
        dbGreedParams2.Loaded += dbGreedParams1_Loaded;
        txtParam2 = CreateRawEditor(names, "txtParam2");
        // The body's raw editor gets a localized tooltip; no TextChanged handler is attached to it
        // here, unlike the Params and Headers editors.
        ToolTip.SetTip(txtParam2, AppResources.Tqwer);

        var editors = new Grid { Children = { dbGreedParams2, txtParam2 } };
        Grid.SetRow(editors, 1);
        body.Children.Add(editors);

        return body;
    }

    /// <summary>
    /// The timeout and redirection limits are plain TextBoxes seeded with the strings "30" and
    /// "10", so their values are held as text.
    /// </summary>
    private Control BuildSettingsContent(INameScope names)
    {
        txtTimeoute = Register(names, new TextBox { Text = "30", FontSize = 13, Height = 26 }, "txtTimeoute");
        txtMaxAutomaticRedirections = Register(names, new TextBox { Text = "10", FontSize = 13, Height = 26 }, "txtMaxAutomaticRedirections");

        chkSSLVer = Register(names, new CheckBox
        {
            Content = AppResources.SSLVer,
            FontSize = 13,
            Cursor = new Cursor(StandardCursorType.Hand)
        }, "chkSSLVer");

        chkPreAuthenticate = Register(names, new CheckBox
        {
            Content = AppResources.PreAuthen,
            FontSize = 13,
            Cursor = new Cursor(StandardCursorType.Hand)
        }, "chkPreAuthenticate");
        // Only Click is attached. Click is raised by user interaction, so setting IsChecked from
        // code will not run chkPreAuthenticate_Click.
        chkPreAuthenticate.Click += chkPreAuthenticate_Click;

        PreUser = Register(names, new TextBox
        {
            Margin = new Thickness(0, 2, 4, 0),
            FontSize = 13,
            Height = 26
        }, "PreUser");
        // PasswordChar masks each typed character as '*' on screen; Text still holds the real
        // characters.
        PrePass = Register(names, new TextBox
        {
            Margin = new Thickness(4, 2, 0, 0),
            PasswordChar = '*',
            FontSize = 13,
            Height = 26
        }, "PrePass");

        // The credentials form a 2x2 grid: labels in row 0 and inputs in row 1, with user and
        // password each in one of two equal-width columns inside the 260-pixel border.
        var userLabel = CreateLabel(AppResources.User1, 12);
        var passLabel = CreateLabel(AppResources.Passw, 12);
        Grid.SetRow(userLabel, 0);
        Grid.SetColumn(userLabel, 0);
        Grid.SetRow(PreUser, 1);
        Grid.SetColumn(PreUser, 0);
        Grid.SetRow(passLabel, 0);
        Grid.SetColumn(passLabel, 1);
        Grid.SetRow(PrePass, 1);
        Grid.SetColumn(PrePass, 1);

        // Starts enabled while chkPreAuthenticate starts unchecked; nothing in this builder ties
        // the border's IsEnabled to the checkbox.
        brBordPreAth = Register(names, new Border
        {
            HorizontalAlignment = HorizontalAlignment.Left,
            Width = 260,
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(3),
            Padding = new Thickness(8),
            IsEnabled = true,
            Child = new Grid
            {
                RowDefinitions = new RowDefinitions("Auto,Auto"),
                ColumnDefinitions = new ColumnDefinitions("*,*"),
                Children = { userLabel, PreUser, passLabel, PrePass }
            }
        }, "brBordPreAth");
        brBordPreAth.Bind(Border.BorderBrushProperty, DynRes("AppGroupBoxBorder"));

        // The ScrollViewer lets the settings scroll when the tab row is shorter than the stacked
        // settings.
        return new ScrollViewer
        {
            Margin = new Thickness(0, 6, 0, 0),
            Content = new StackPanel
            {
                Spacing = 10,
                Margin = new Thickness(10),
                Children =
                {
                    CreateSettingRow(AppResources.lbTimeout, txtTimeoute),
                    CreateSettingRow(AppResources.mRedir, txtMaxAutomaticRedirections),
                    chkSSLVer,
                    new StackPanel
                    {
                        Spacing = 8,
                        Children = { chkPreAuthenticate, brBordPreAth }
                    }
                }
            }
        };
    }

    /// <summary>
    /// Imitates a group box. GroupResp is pushed down 7 pixels, and captionHolder sits at the top
    /// left of the same cell over GroupResp's top border. captionHolder is painted with the window
    /// background, which hides the border line behind the caption text.
    /// </summary>
    private Control BuildResponseArea(INameScope names)
    {
        var area = new Grid { Margin = new Thickness(0, 6, 0, 0) };
        Grid.SetRow(area, 3);

        // The local Transparent background overrides the multiline TextBox style, so the editor
        // color shown comes from GroupResp. The border is removed because GroupResp draws one. The
        // font names form a fallback list that is tried in order.
        txtResponse = Register(names, new TextBox
        {
            TextWrapping = TextWrapping.Wrap,
            AcceptsReturn = true,
            FontFamily = new FontFamily("Consolas, DejaVu Sans Mono, monospace"),
            FontSize = 13,
            Padding = new Thickness(6),
            BorderThickness = new Thickness(0),
            Background = Brushes.Transparent
        }, "txtResponse");

        GroupResp = Register(names, new Border
        {
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(3),
            Margin = new Thickness(0, 7, 0, 0),
            Child = txtResponse
        }, "GroupResp");
        GroupResp.Bind(Border.BorderBrushProperty, DynRes("AppGroupBoxBorder"));
        GroupResp.Bind(Border.BackgroundProperty, DynRes("AppEditorBg"));
        area.Children.Add(GroupResp);

        var caption = new TextBlock
        {
            Text = AppResources.GroupResp,
            FontSize = 12,
            FontWeight = FontWeight.SemiBold
        };
        caption.Bind(TextBlock.ForegroundProperty, DynRes("AppTextPrimary"));

        var captionHolder = new Border
        {
            Margin = new Thickness(10, 0, 0, 0),
            Padding = new Thickness(4, 0, 4, 0),
            HorizontalAlignment = HorizontalAlignment.Left,
            VerticalAlignment = VerticalAlignment.Top,
            Child = caption
        };
        captionHolder.Bind(Border.BackgroundProperty, DynRes("AppWindowBg"));
        area.Children.Add(captionHolder);

        return area;
    }

    /// <summary>
    /// Tag carries the tab's position string; Content is the tab's body.
    /// </summary>
    private static TabItem CreateTab(string header, string tag, Control content) =>
        new TabItem { Header = header, Tag = tag, Content = content };

    /// <summary>
    /// Common setup for all four grids: single-row selection, no sorting, every grid line drawn,
    /// and theme-bound background and line brushes. AutoGenerateColumns is left at the DataGrid
    /// default, which only the proxy grid changes afterwards.
    /// </summary>
    private static DataGrid CreateParamsGrid(INameScope names, string name)
    {
        var grid = Register(names, new DataGrid
        {
            CanUserSortColumns = false,
            SelectionMode = DataGridSelectionMode.Single,
            FontSize = 13,
            GridLinesVisibility = DataGridGridLinesVisibility.All
        }, name);
        grid.Bind(BackgroundProperty, DynRes("AppWindowBg"));
        grid.Bind(DataGrid.HorizontalGridLinesBrushProperty, DynRes("AppGridLines"));
        grid.Bind(DataGrid.VerticalGridLinesBrushProperty, DynRes("AppGridLines"));
        return grid;
    }

    /// <summary>
    /// A multiline, wrapping editor created hidden, so the DataGrid paired with it in the same cell
    /// is what shows first.
    /// </summary>
    private static TextBox CreateRawEditor(INameScope names, string name) =>
        Register(names, new TextBox
        {
            TextWrapping = TextWrapping.Wrap,
            AcceptsReturn = true,
            IsVisible = false,
            FontSize = 13
        }, name);

    /// <summary>
    /// No GroupName is set, so exclusivity among these buttons comes only from their sharing a
    /// parent panel.
    /// </summary>
    private static RadioButton CreateBodyKind(string content, string tag) =>
        new RadioButton
        {
            Content = content,
            Tag = tag,
            FontSize = 13,
            Cursor = new Cursor(StandardCursorType.Hand)
        };

    /// <summary>
    /// Binds Foreground to AppTextPrimary, so labels follow the theme.
    /// </summary>
    private static Label CreateLabel(string content, double fontSize)
    {
        var label = new Label { Content = content, FontSize = fontSize };
        label.Bind(ForegroundProperty, DynRes("AppTextPrimary"));
        return label;
    }

    /// <summary>
    /// The label keeps the default column 0 and the input moves to column 1. The fixed widths of
    /// 380 and 100 keep every settings input aligned in one column, whatever the caption length.
    /// </summary>
    private static Grid CreateSettingRow(string caption, TextBox input)
    {
        var label = CreateLabel(caption, 13);
        label.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(input, 1);

        return new Grid
        {
            ColumnDefinitions = new ColumnDefinitions("380,100"),
            VerticalAlignment = VerticalAlignment.Center,
            Children = { label, input }
        };
    }

    /// <summary>
    /// Opens the PNG from the application's avares assets on every call and draws it at 14x14
    /// pixels. A missing asset throws while the window is being built.
    /// </summary>
    private static Image CreateIcon(string assetName) =>
        new Image
        {
            Source = new Bitmap(AssetLoader.Open(new Uri("avares://request-constructor/Assets/" + assetName))),
            Width = 14,
            Height = 14
        };

    private static TextBlock CreateCaption(string text) =>
        new TextBlock
        {
            Text = text,
            FontSize = 12,
            VerticalAlignment = VerticalAlignment.Center
        };

    /// <summary>
    /// Lays the icon before the caption in a horizontal row; the spacing argument is 5 for the
    /// request-bar buttons and 4 for the save, load and clear buttons.
    /// </summary>
    private static StackPanel CreateIconContent(Image icon, TextBlock caption, double spacing) =>
        new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = spacing,
            Children = { icon, caption }
        };
}
