/*
 * Builds and drives the main window's editable tables and the actions wired to them. Three
 * key/value grids and one proxy grid are bound to DataItemsParam and ProxyItemsParam, and each
 * ends in a blank row that cell edits switch on. The context-menu handlers and several button
 * handlers do not use their sender; they find their grid through TabCont1.SelectedIndex, so they
 * act on whichever tab is open. VisRej records whether a tab shows its grid or its text box, and
 * each switch converts the data between the two forms. btnSend_Click reads the interface into
 * pSetting and sends one request chosen by pSetting.SelQue, while Window_Loaded and Window_Closing
 * load and save the configuration.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.VisualTree;
using Newtonsoft.Json.Linq;
using Request_Constructor.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;

namespace Request_Constructor.Views;

public partial class MainWindow : Window
{
    /// <summary>
    /// Creates the collections in DataItemsParam slots 0 to 2 and ProxyItemsParam and binds each to
    /// its grid. Column order matters: the checkbox column is column 0, which CalcAndSetSizeGrid
    /// gives a fixed width. Only the three key/value grids get SetupDataGrid's context menu. Each
    /// collection starts with a trailing row switched off, which AddNewRow treats as the row to
    /// grow from.
    /// </summary>
    private void InitGrees()
    {
        DataItemsParam[0] = new ObservableCollection<MyData>();
        dbGreedParams0.ItemsSource = DataItemsParam[0];
        dbGreedParams0.AutoGenerateColumns = false;
        AddCheckBoxColumn(dbGreedParams0, Properties.Resources.On_Off, "Switch");
        SetupDataGrid(dbGreedParams0);
        AddTextColumn(dbGreedParams0, Properties.Resources.kluch, "Key");
        AddTextColumn(dbGreedParams0, Properties.Resources.TVal, "Value");
        DataItemsParam[0].Add(new MyData { Switch = false, Key = "", Value = "" });

        DataItemsParam[1] = new ObservableCollection<MyData>();
        dbGreedParams1.ItemsSource = DataItemsParam[1];
        dbGreedParams1.AutoGenerateColumns = false;
        AddCheckBoxColumn(dbGreedParams1, Properties.Resources.On_Off, "Switch");
        SetupDataGrid(dbGreedParams1);
        AddTextColumn(dbGreedParams1, Properties.Resources.kluch, "Key");
        AddTextColumn(dbGreedParams1, Properties.Resources.TVal, "Value");
        // The first three header presets start switched on. The authentication templates after
        // them start switched off, so the user enables only the one needed and fills in its value.
        DataItemsParam[1].Add(new MyData { Switch = true, Key = "Content-type", Value = "application/json" });
        DataItemsParam[1].Add(new MyData { Switch = true, Key = "Accept", Value = "*/*" });
        DataItemsParam[1].Add(new MyData { Switch = true, Key = "User-agent", Value = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Safari/537.36" });
        DataItemsParam[1].Add(new MyData { Switch = false, Key = "Authorization", Value = "Basic <base64-encoded-credentials>" });
        DataItemsParam[1].Add(new MyData { Switch = false, Key = "Authorization", Value = "Bearer <token>" });
        DataItemsParam[1].Add(new MyData { Switch = false, Key = "x-api-key", Value = "<your-api-key>" });
        DataItemsParam[1].Add(new MyData { Switch = false, Key = "Authorization", Value = "Digest username=\"user\", realm=\"realm\", nonce=\"server-nonce\", uri=\"/path\", response=\"response-hash\", opaque=\"opaque-value\"" });
        // Trailing blank row; editing it makes AddNewRow switch it on and append another.
        DataItemsParam[1].Add(new MyData { Switch = false, Key = "", Value = "" });

        DataItemsParam[2] = new ObservableCollection<MyData>();
        dbGreedParams2.ItemsSource = DataItemsParam[2];
        dbGreedParams2.AutoGenerateColumns = false;
        AddCheckBoxColumn(dbGreedParams2, Properties.Resources.On_Off, "Switch");
        SetupDataGrid(dbGreedParams2);
        AddTextColumn(dbGreedParams2, Properties.Resources.kluch, "Key");
        AddTextColumn(dbGreedParams2, Properties.Resources.TVal, "Value");
        DataItemsParam[2].Add(new MyData { Switch = false, Key = "", Value = "" });

        // The proxy grid binds to ProxyData rows and uses UpdateRowProxy instead of AddNewRow, so
        // it never appends rows by itself.
        ProxyItemsParam = new ObservableCollection<ProxyData>();
        dbGreedParams3.ItemsSource = ProxyItemsParam;
        dbGreedParams3.AutoGenerateColumns = false;
        AddCheckBoxColumn(dbGreedParams3, Properties.Resources.On_Off, "Switch");
        AddTextColumn(dbGreedParams3, Properties.Resources.Address, "Address");
        // These four strings are the same set ValidateListProxy accepts, so any type picked from
        // the combo passes its type check.
        var options = new List<string> { "http", "https", "socks4", "socks5" };
        AddComboBoxColumn(dbGreedParams3, Properties.Resources.Type1, "Type", options);
        AddTextColumn(dbGreedParams3, Properties.Resources.Username, "Username");
        AddTextColumn(dbGreedParams3, Properties.Resources.Passw, "Password");
        // Type is preset to "https", so a proxy row only needs an address to pass validation once
        // switched on.
        ProxyItemsParam.Add(new ProxyData { Switch = false, Address = "", Type = "https", Username = "", Password = "" });
    }

    /// <summary>
    /// The two-way binding writes cell edits straight back to the named property of the row object.
    /// The path is resolved at runtime, so a misspelt property name gives an empty column rather
    /// than a build error.
    /// </summary>
    public void AddTextColumn(DataGrid grid, string header, string propertyName)
    {
        var column = new DataGridTextColumn
        {
            Header = header,
            Binding = new Binding(propertyName) { Mode = BindingMode.TwoWay }
        };
        grid.Columns.Add(column);
    }

    /// <summary>
    /// Uses a template column so each cell holds a live CheckBox whose toggle writes through
    /// immediately, without entering edit mode. The Auto width only holds until CalcAndSetSizeGrid
    /// replaces column 0's width with a fixed pixel value.
    /// </summary>
    public void AddCheckBoxColumn(DataGrid grid, string header, string propertyName)
    {
        var templateColumn = new DataGridTemplateColumn
        {
            Header = header,
            Width = new DataGridLength(1, DataGridLengthUnitType.Auto), //1
            CellTemplate = new Avalonia.Controls.Templates.FuncDataTemplate<object>((_, __) =>
            {
                // The template ignores its arguments; the binding below resolves against the
                // cell's DataContext, which is the row item. The false second argument turns off
                // recycling of the built control.
                var checkBox = new CheckBox
                {
                    HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Center,
                    VerticalAlignment = Avalonia.Layout.VerticalAlignment.Center
                };

                // Biind the CheckBox IsChecked to the property name provided
                checkBox.Bind(CheckBox.IsCheckedProperty, new Binding(propertyName) { Mode = BindingMode.TwoWay });
                return checkBox;
            }, false)
        };

        grid.Columns.Add(templateColumn);
    }

    /// <summary>
    /// Each cell gets its own ComboBox sharing one options list. Because the items are plain
    /// strings, SelectedItem equals the stored property value. A stored value not in the list shows
    /// no selection.
    /// </summary>
    public void AddComboBoxColumn(DataGrid grid, string header, string selectedItemProperty, IEnumerable<string> options)
    {
        var templateColumn = new DataGridTemplateColumn
        {
            Header = header,
            Width = new DataGridLength(1, DataGridLengthUnitType.Star),// 1
            CellTemplate = new Avalonia.Controls.Templates.FuncDataTemplate<object>((_, __) =>
            {
                var comboBox = new ComboBox
                {
                    ItemsSource = options,
                    Height = 26,
                    HorizontalAlignment = Avalonia.Layout.HorizontalAlignment.Stretch
                };
                comboBox.Bind(ComboBox.SelectedItemProperty,
                    new Binding(selectedItemProperty) { Mode = BindingMode.TwoWay });
                return comboBox;
            }, false)
        };

        grid.Columns.Add(templateColumn);
    }

    /// <summary>
    /// Gives column 0 a fixed width and splits the rest equally, subtracting KoefMinus from each
    /// share. The first column's width is not taken out of availableWidth; only KoefMinus reduces
    /// each share. Example: a 600-pixel key/value grid with three columns gets 600 / 2 - 42 = 258
    /// per data column and 100 for the checkbox column. A 600-pixel proxy grid with five columns,
    /// called with 85 and 21, gets 600 / 4 - 21 = 129 per data column.
    /// </summary>
    private void CalcAndSetSizeGrid(DataGrid? selGrid, int WdthFirstCol = 100, int KoefMinus = 42)
    {
        if (selGrid != null && selGrid.Columns.Count > 0)
        {
            double availableWidth = selGrid.Bounds.Width;

            // Fallback: If the DataGrid has zero width (e.g., not yet rendered), use the window width
            if (availableWidth <= 0)
            {
                availableWidth = gsSplitter?.Bounds.Width ?? Bounds.Width;
                // With no measurable width anywhere, the current column widths are left as they
                // are.
                if (availableWidth <= 0) return;
                // 24 is the 12-pixel grid margin taken off both sides.
                availableWidth -= 24; // Subtract margins for Grid.Margin="12"
            }

            // Calculate width per column (excluding the first column)
            double totalColumns = selGrid.Columns.Count - 1;
            double widthPerColumn = availableWidth / totalColumns - KoefMinus; // Subtract for 
            //the coefficient inside the width calculation based on the container measurements

            if (widthPerColumn < 10) widthPerColumn = 10; // Set a minimum width

            // Set the width of the columns
            selGrid.Columns[0].Width = new DataGridLength(WdthFirstCol);
            for (int i = 1; i < selGrid.Columns.Count; i++)
            {
                selGrid.Columns[i].Width = new DataGridLength(widthPerColumn);
            }
        }
    }

    /// <summary>
    /// Returns null for a null child; otherwise returns the nearest visual ancestor of type T, or
    /// null when none exists.
    /// </summary>
    private T? FindVisualParent<T>(Visual? child) where T : class
    {
        if (child == null)
            return null;

        return child.FindAncestorOfType<T>();
    }

    /// <summary>
    /// Each grid gets its own menu instance, but the three handlers are shared. They locate their
    /// grid from the selected tab, not from the sender.
    /// </summary>
    public void SetupDataGrid(DataGrid grid)
    {
        var contextMenu = new ContextMenu();

        // Create each menu item separately first
        var deleteMenuItem = new MenuItem { Header = Properties.Resources.Delete_row };
        var encodeMenuItem = new MenuItem { Header = Properties.Resources.ToBase64 };
        var decodeMenuItem = new MenuItem { Header = Properties.Resources.FromBase64 };

        // Attach event handlers
        deleteMenuItem.Click += DeleteMenuItem_Click;
        encodeMenuItem.Click += Base64MenuItem_Click;
        decodeMenuItem.Click += DecodeBase64MenuItem_Click;

        // Add the items to the context menu
        contextMenu.Items.Add(deleteMenuItem);
        contextMenu.Items.Add(new Separator());
        contextMenu.Items.Add(encodeMenuItem);
        contextMenu.Items.Add(new Separator());
        contextMenu.Items.Add(decodeMenuItem);

        grid.ContextMenu = contextMenu;
    }

    /// <summary>
    /// Removes the selected row from whatever list backs the grid on the current tab. Going through
    /// IList lets it work for any collection type. Read-only lists and a missing selection leave
    /// the grid unchanged.
    /// </summary>
    private void DeleteMenuItem_Click(object sender, RoutedEventArgs e)
    {
        var selectedGrid = GetGridByIndex(TabCont1.SelectedIndex);
        if (selectedGrid?.SelectedItem != null)
        {
            object selectedRow = selectedGrid.SelectedItem;

            if (selectedGrid.ItemsSource is IList list)
            {
                if (!list.IsReadOnly)
                {
                    list.Remove(selectedRow);
                }
            }
        }
    }

    /// <summary>
    /// Encodes the selected row's Value as UTF-8 bytes, then Base64; for example, "abc" becomes
    /// "YWJj". Empty values and non-MyData rows are skipped.
    /// </summary>
    private void Base64MenuItem_Click(object sender, RoutedEventArgs e)
    {
        var selSetOne = GetGridByIndex(TabCont1.SelectedIndex);
        if (selSetOne?.SelectedItem is MyData selectedRow && !string.IsNullOrEmpty(selectedRow.Value))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(selectedRow.Value);
            selectedRow.Value = Convert.ToBase64String(bytes);
        }
    }

    /// <summary>
    /// Reverses Base64MenuItem_Click. Decoded bytes that are not valid UTF-8 come back with
    /// replacement characters rather than an error.
    /// </summary>
    private void DecodeBase64MenuItem_Click(object sender, RoutedEventArgs e)
    {
        var selSetOne = GetGridByIndex(TabCont1.SelectedIndex);
        if (selSetOne?.SelectedItem is MyData selectedRow && !string.IsNullOrEmpty(selectedRow.Value))
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(selectedRow.Value);
                selectedRow.Value = Encoding.UTF8.GetString(bytes);
            }
            catch (FormatException)
            {
                // The value is not a valid Base64 string, ignore the error
            }
        }
    }

    /// <summary>
    /// Runs when a key/value cell edit ends. It re-reads the grid's collection into the
    /// DataItemsParam slot of the selected tab, so tab index and slot index must match. Example:
    /// with eight rows, finishing an edit on row 7 switches it on and appends a ninth blank row, so
    /// the grid always offers an empty row at the bottom.
    /// </summary>
    private void AddNewRow(DataGrid? selGrid, DataGridCellEditEndingEventArgs e0)
    {
        int index = e0.Row.Index;
        int pnum = TabCont1.SelectedIndex;

        DataItemsParam[pnum] = selGrid.ItemsSource as ObservableCollection<MyData>;
        if (DataItemsParam[pnum] != null)
        {
            if (index >= 0)
            {
                if (index == DataItemsParam[pnum].Count - 1) // If the last row is being edited
                {
                    DataItemsParam[pnum][index].Switch = true;
                    DataItemsParam[pnum].Add(new MyData { Switch = false, Key = "", Value = "" }); // Add a new empty row
                }
                else
                {
                    // Any edit except one ending on a CheckBox switches the row on. This keeps the
                    // user's own checkbox choice from being overridden.
                    if (e0.EditingElement is not CheckBox)
                        DataItemsParam[pnum][index].Switch = true; //Enables/activates the header or value
                }
            }
        }
    }

    /// <summary>
    /// Same switching rule as AddNewRow, applied to proxy rows. Unlike AddNewRow, it never appends
    /// a row. The extra upper-bound check guards against a row index beyond the collection.
    /// </summary>
    private void UpdateRowProxy(DataGrid? selGrid, DataGridCellEditEndingEventArgs e0)
    {
        int index = e0.Row.Index;

        ProxyItemsParam = selGrid.ItemsSource as ObservableCollection<ProxyData>;
        
        if (ProxyItemsParam != null)
        {
            if (index >= 0 && index < ProxyItemsParam.Count)
            {
                //Last line is being edited
                if (index == ProxyItemsParam.Count - 1)
                {
                    ProxyItemsParam[index].Switch = true;
                }
                else
                {
                    if (e0.EditingElement is not CheckBox)
                        ProxyItemsParam[index].Switch = true; //Records are permitted
                }
            }
        }
    }

    //Ensures that no more than one proxy is selected in the proxy list
    private string ValidateListProxy()
    {
        // An empty string means the proxy list is acceptable, including when no proxy is switched
        // on. Any other result is the message to show. Example: two switched-on rows return
        // OnlyOne as soon as the second is counted. One active row typed " HTTPS " normalises to
        // "https" and passes, but with a blank address it returns ProxySpecified1.
        if (ProxyItemsParam == null) return "";

        int activeCount = 0;
        string? activeType = "";
        string? activeAddress = "";

        foreach (var item in ProxyItemsParam)
        {
            if (item.Switch)
            {
                activeCount++;
                // Only the last active row's values are kept, which is enough because more than
                // one active row has already returned above.
                activeType = item.Type;
                activeAddress = item.Address;
            }

            if (activeCount > 1)
            {
                return Properties.Resources.OnlyOne;
            }
        }

        if (activeCount > 0)
        {
            if (!string.IsNullOrWhiteSpace(activeType))
            {
                var normalized = activeType.Trim().ToLowerInvariant();
                var allowed = new[] { "http", "https", "socks4", "socks5" };
                if (allowed.Contains(normalized)) //normalized is valid
                {
                    if (string.IsNullOrWhiteSpace(activeAddress)) //address must be specified
                    {
                        return Properties.Resources.ProxySpecified1;
                    }

                    return ""; //Proxy selected
                }
                return "Unsupported proxy type";
            }
            return "The proxy type must be specified";
        }
        return ""; //No proxy selected
    }

    /// <summary>
    /// Returns the first switched-on row, or four nulls when none is on. If several are on, the
    /// rest are ignored here; ValidateListProxy is what reports that case.
    /// </summary>
    private (string? address, string? username, string? password, string? type) GetProxyFromList()
    {
        if (ProxyItemsParam != null)
        {
            foreach (var item in ProxyItemsParam)
            {
                if (item.Switch)
                {
                    return (item.Address, item.Username, item.Password, item.Type);
                }
            }
        }

        return (null, null, null, null);
    }

    /// <summary>
    /// Holds 0 while the current tab shows its grid and 1 while it shows its text box.
    /// btnVisRej_Click flips it with XOR.
    /// </summary>
    private byte VisRej { get; set; }
    // * *
    // * * Class Constructor
    // * *__________________________________________.
    public MainWindow()
    {
        // Sets the UI culture before any window content loads, so Properties.Resources strings
        // resolve for the system's regional culture.
        Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentCulture;

        InitializeComponent();

        // Returning here leaves the grids, theme and QueBody unset in the designer preview.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            // Skip custom logic if in design mode
            return;
        }

        // Any command-line argument containing "BlackTheme", in any case and at any position,
        // selects the dark theme; for example, "--blacktheme" works.
        bool isDark = Environment.GetCommandLineArgs().Any(a => a.IndexOf("BlackTheme",
            StringComparison.OrdinalIgnoreCase) >= 0);
        RequestedThemeVariant = isDark ? Avalonia.Styling.ThemeVariant.Dark : Avalonia.Styling.ThemeVariant.Light;
        
        // Runs before QueBody is created, so the body grid already has its collection and columns
        // when handed over.
        InitGrees();

        queBody = new QueBody(txtParam2, dbGreedParams2);
        txtPram2 = txtParam2;
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
    }

    /// <summary>
    /// ReadProgramSetting returns false on success, so writing only happens after the interface has
    /// been read into pSetting without problems.
    /// </summary>
    private void But2_Click(object sender, RoutedEventArgs e)
    {
        if (pSetting != null) //Settings record
        {
            if (!ReadProgramSetting(pSetting)) //Reading from the interface is successful
            {
                //This method shows the dialog box for saving to a new file
                // WiteBlock throws, with a message for the user, when the Designer's pipe is not there.
                try { BlockWriter.WiteBlock(pSetting); }
                catch (Exception ex) { ShowError(ex.Message); }
            }
        }
    }

    /// <summary>
    /// Tab 3 is the proxy grid, sized with an 85-pixel first column and a smaller per-column
    /// deduction. The others use the defaults of 100 and 42. The proxy grid therefore starts with a
    /// 100-pixel first column from its Loaded handler and switches to 85 after the first resize.
    /// </summary>
    private void Grid_SizeChanged(object? sender, SizeChangedEventArgs e)
    {
        if (TabCont1 != null)
        {
            if (TabCont1.SelectedIndex == 3)
            {
                CalcAndSetSizeGrid(GetGridByIndex(TabCont1.SelectedIndex), 85, 21);
            }
            else
            {
                CalcAndSetSizeGrid(GetGridByIndex(TabCont1.SelectedIndex));
            }
        }
    }

    private void dbGreedParams_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
    {
        AddNewRow(sender as DataGrid, e);
    }

    private void dbGreedParams_CellEditEndingProxy(object sender, DataGridCellEditEndingEventArgs e)
    {
        UpdateRowProxy(sender as DataGrid, e);
    }

    private void btnSave_Click(object sender, RoutedEventArgs e)
    {
        SaveFromDialogConfigaration();
    }
    private void btnLoad_Click(object sender, RoutedEventArgs e)
    {
        LoadFromDialogConfigaration();
    }

    /// <summary>
    /// Replaces pSetting with a fresh object holding empty parameters and the Get method, then
    /// pushes it into the controls.
    /// </summary>
    private void btnClearAll_Click(object sender, RoutedEventArgs e)
    {
        pSetting = new Program_Setting.ProgramSetting();
        pSetting.parms = new JObject();
        pSetting.SelQue = "Get";
        ApplyLoadedSetting(pSetting);
    }

    // Loading the settings file in initguid mode
    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Any exception from loading is swallowed and treated like a missing file.
        Program_Setting.ProgramSetting loaded = null;
        try { loaded = LoadConfiguration(""); } catch { }
        if (loaded != null)
        {
            pSetting = loaded;
            ApplyLoadedSetting(pSetting);
        }
        else
        {
            // Fallback to empty settings if LoadConfiguration failed
            pSetting = new Program_Setting.ProgramSetting();
        }
    }

    // Saving the settings file when exiting
    private void Window_Closing(object sender, WindowClosingEventArgs e)
    {
        // A failed save cancels the close, so the window stays open and unsaved settings are not
        // lost.
        if (!SaveConfiguration(""))
        {
            e.Cancel = true;
        }
    }

    /// <summary>
    /// Re-parses the current tab's text into its grid on every text change. The error string
    /// returned here is ignored, unlike in btnVisRej_Click, where a parse error blocks switching
    /// back.
    /// </summary>
    private void txtParam0_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (TabCont1 != null)
        {
            var selSetTwo = GetTextBoxByIndex(TabCont1.SelectedIndex);
            var selSetOne = GetGridByIndex(TabCont1.SelectedIndex);

            if (selSetTwo != null && selSetOne?.ItemsSource != null)
            {
                Service_methods.TextToMyData(selSetOne.ItemsSource, selSetTwo.Text ?? "");
            }
        }
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
        if (queBody != null)
        {
            var radioButton = sender as RadioButton;

            if (radioButton != null && radioButton.IsChecked == true)
            {
                // The radio button's Tag carries the content-type number; a missing Tag counts as
                // 0.
                queBody.SelContType = int.Parse($"{radioButton.Tag ?? 0}");
                var destDataBody = (ObservableCollection<MyData>)dbGreedParams2.ItemsSource; //List data for the proper DataGrid
                // Changing content type discards the old body in both views and leaves the single
                // blank row AddNewRow grows from.
                destDataBody.Clear(); // and clean list
                destDataBody.Add(new MyData { Switch = false, Key = "", Value = "" }); //Add empty row
                txtParam2.Clear();
                if (queBody.SelContType == 1 || queBody.SelContType == 2) //ViewJsonOrXML)
                {
                    CalcAndSetSizeGrid(dbGreedParams2);
                }
            }
        }
    }

    /// <summary>
    /// Clears the body tab the same way a content-type change does, but keeps the selected type.
    /// </summary>
    private void lblClearBody_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        var destDataBody = (ObservableCollection<MyData>)dbGreedParams2.ItemsSource; //List data for the proper DataGrid
        destDataBody.Clear(); // and clean list
        destDataBody.Add(new MyData { Switch = false, Key = "", Value = "" }); //Add empty row
        txtParam2.Clear();
    }

    private void lblParam_PointerPressed(object sender, PointerPressedEventArgs e)
    {
        TabItem? item = sender as TabItem;
        // The TabItem's Tag holds its tab index, which becomes the selected index and drives the
        // button state.
        int tag = int.Parse($"{item.Tag}");
        TabCont1.SelectedIndex = tag;
        update_btnVisRej_status(tag);
    }

    /// <summary>
    /// Converts the current tab's data between grid rows and text, then swaps which control is
    /// visible.
    /// </summary>
    private void btnVisRej_Click(object sender, RoutedEventArgs e)
    {
        var selSetTwo = GetTextBoxByIndex(TabCont1.SelectedIndex);
        var selSetOne = GetGridByIndex(TabCont1.SelectedIndex);

        switch (VisRej)
        {
            case 0:
                {
                    selSetOne.IsVisible = false; //Hide selected DataGrid
                    selSetTwo.IsVisible = true; // Displaying the selected TextArea
                    selSetTwo.Text = Service_methods.MyDataToText(selSetOne.ItemsSource);
                    btnVisRej.Content = Properties.Resources.btnVisRej2; //Remains the double opportunity
                }
                break;

            case 1:
                {
                    // Parses the text back into the grid's rows before the views change.
                    string? error = Service_methods.TextToMyData(selSetOne.ItemsSource, selSetTwo?.Text ?? "");
                    if (!string.IsNullOrEmpty(error))
                    {
                        ShowError(error);
                        // Returning before the flip below keeps VisRej at 1 and the text view
                        // open, so the user can correct the text.
                        return;
                    }

                    selSetOne.IsVisible = true; // Show the selected DataGrid
                    selSetTwo.IsVisible = false; //Hide the selected TextArea
                    btnVisRej.Content = Properties.Resources.btnVisRej; //Remains a double opportunity
                }
                break;
        }

        // Flips 0 to 1 or 1 to 0 only after a successful switch.
        VisRej ^= 1;
    }

    private void dbGreedParams1_Loaded(object? sender, RoutedEventArgs e)
    {
        CalcAndSetSizeGrid(sender as DataGrid);
    }

    private void dbGreedParams1Proxy_Loaded(object? sender, RoutedEventArgs e)
    {
        // Uses the proxy grid's smaller deduction of 21 with the default 100-pixel first column.
        CalcAndSetSizeGrid(sender as DataGrid, 100, 21);
    }

    /// <summary>
    /// Shows the waiting text, then reads the interface into pSetting; a true result means reading
    /// failed and the send is abandoned. Otherwise one request is sent according to SelQue.
    /// </summary>
    private async void btnSend_Click(object sender, RoutedEventArgs e)
    {
        string strResp = "";
        txtResponse.Text = Properties.Resources.WFR;
        
        if (ReadProgramSetting(pSetting))
        {
            // The waiting message stays in the response box in this case.
            return;
        }
        switch (pSetting.SelQue)
        {
            case "Get":
                {
                    // Each branch creates its own client, and using disposes it when its block
                    // ends.
                    using var Phtp = new HttpSyncClient(pSetting);
                    strResp = await Phtp.Get();
                }
                break;

            case "Post":
                // Post, Put and Patch carry a body and need a content type. Without one, no
                // request is sent, an error is shown and strResp stays empty.
                if (!string.IsNullOrWhiteSpace(pSetting.contType))
                {
                    using var Phtp = new HttpSyncClient(pSetting);
                    strResp = await Phtp.Post();
                }
                else
                {
                    txtResponse.Text = "";
                    ShowError(Properties.Resources.setthe);
                }
                break;

            case "Put":
                if (!string.IsNullOrWhiteSpace(pSetting.contType))
                {
                    using var Phtp = new HttpSyncClient(pSetting);
                    strResp = await Phtp.Put();
                }
                else
                {
                    txtResponse.Text = "";
                    ShowError(Properties.Resources.setthe);
                }
                break;

            case "Patch":
                if (!string.IsNullOrWhiteSpace(pSetting.contType))
                {
                    using var Phtp = new HttpSyncClient(pSetting);
                    strResp = await Phtp.Patch();
                }
                else
                {
                    txtResponse.Text = "";
                    ShowError(Properties.Resources.setthe);
                }
                break;

            case "Delete":
                {
                    using var Phtp = new HttpSyncClient(pSetting);
                    strResp = await Phtp.Delete();
                }
                break;

            case "Head":
                {
                    using var Phtp = new HttpSyncClient(pSetting);
                    strResp = await Phtp.Head();
                }
                break;

            case "Options":
                {
                    using var Phtp = new HttpSyncClient(pSetting);
                    strResp = await Phtp.Options();
                }
                break;
        }

        // An unmatched SelQue or a rejected body request leaves strResp empty, which clears the
        // waiting message.
        txtResponse.Text = strResp;

        GC.Collect(); // * * Garbage Collector
    }

    private void chkPreAuthenticate_Click(object sender, RoutedEventArgs e)
    {
        var check = ((CheckBox)sender).IsChecked is true;
        // The panel under brBordPreAth is enabled only while the checkbox is ticked.
        brBordPreAth.IsEnabled = check;
    }

    private void TabCont1_SelectionChanged(object? sender, SelectionChangedEventArgs e)
    {
        // SelectionChanged bubbles up from selection controls such as the proxy grid's combo
        // boxes, so only events raised by a TabControl are handled.
        var tabControl = e.Source as TabControl;
        if (tabControl == null) return;

        // Guards against the handler firing before the named controls have been assigned.
        if (btnVisRej == null) return;

        var selectedTab = tabControl.SelectedItem as TabItem;
        if (selectedTab?.Tag == null) return;

        if (int.TryParse(selectedTab.Tag.ToString(), out int selectedIndex))
        {
            // Update the visibility of the button depending on the selected tab
            update_btnVisRej_status(selectedIndex);
            // The grid/text toggle is offered only on tabs 0 and 1; tabs 2, 3 and 4 hide it.
            btnVisRej.IsVisible = selectedIndex != 2 && selectedIndex != 3 && selectedIndex != 4;
        }
    }

    // * * A method of switching icons from dark to light theme 
    private void ApplyThemeIcons(bool isDark)
    {
        // Dark themes use the white icon set with a "W" prefix. For example, dark loads
        // "WRocket.png" and light loads "Rocket.png".
        string theme = isDark ? "W" : ""; // Define a prefix según el tema

        // The avares URIs point to assets embedded in the assembly named "Request Constructor".
        SendIcon.Source = new Avalonia.Media.Imaging.Bitmap(
            Avalonia.Platform.AssetLoader.Open(new Uri($"avares://Request Constructor/Assets/{theme}Rocket.png")));
        // *
        // *
        But2Icon.Source = new Avalonia.Media.Imaging.Bitmap(
            Avalonia.Platform.AssetLoader.Open(new Uri($"avares://Request Constructor/Assets/{theme}Block.png")));
        // *
        // *
        SaveIcon.Source = new Avalonia.Media.Imaging.Bitmap(
            Avalonia.Platform.AssetLoader.Open(new Uri($"avares://Request Constructor/Assets/{theme}Save.png")));
        // *
        // *
        OpenIcon.Source = new Avalonia.Media.Imaging.Bitmap(
            Avalonia.Platform.AssetLoader.Open(new Uri($"avares://Request Constructor/Assets/{theme}Open.png")));
        // *
        // *
        CleanAllIcon.Source = new Avalonia.Media.Imaging.Bitmap(
            Avalonia.Platform.AssetLoader.Open(new Uri($"avares://Request Constructor/Assets/{theme}CleanAll.png")));
    }
}
