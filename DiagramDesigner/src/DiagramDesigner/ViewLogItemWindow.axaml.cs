/*
 * Displays one log entry, either as text in the first tab or as a grid in the second. On Loaded
 * the saved word-wrap mode is applied and FillData picks a view from the runtime type name of the
 * entry's raw object. Data tables, lists, arrays, hashtables and dictionaries become a DataTable
 * that SetTable binds to the grid. Anything else goes to the text box. The type is checked on the
 * object as stored and again on what Serializer.Binary.Deserialize2 returns for its string form.
 * ThisItem must be assigned before the window loads, and the toolbar handlers act on whichever tab
 * is selected.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.VisualTree;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace DiagramDesigner
{
    public partial class ViewLogItemWindow : Window
    {
        /// <summary>
        /// Stands in a grid cell for a nested DataTable, and ToString makes the cell show a
        /// localized label instead of the table's type name.
        /// </summary>
        private class DataTableItem
        {
            public override string ToString() => Languages.Properties.Resources.ShowTable;
            public DataTable Table { get; set; }
        }
        /// <summary>
        /// Read only in FillData when Loaded fires, so the caller sets it after construction and
        /// before showing the window.
        /// </summary>
        public LogItem ThisItem;
        /// <summary>
        /// Worked out in the constructor from the main window's bounds and applied in OnOpened.
        /// </summary>
        private PixelPoint newPosition;
        public ViewLogItemWindow()
        {
            this.InitializeComponent();
            // In the designer the constructor stops here, so no data context, Loaded handler or
            // position is set.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;
            DataContext = this;
            Loaded += this.MainWindow_Loaded;
            // Centres this window over the main window using the size from markup: main window
            // left 100 and width 1000, with this window 400 wide, gives X = 100 + (500 - 200) =
            // 400.
            var pos = App.GetMainWindowRect();
            var newpos = MyPoint.Empty;
            newpos.X = (int)(pos.Left + (pos.Width / 2d - this.Width / 2d));
            newpos.Y = (int)(pos.Top + (pos.Height / 2d - this.Height / 2d));
            newPosition = new PixelPoint((int)newpos.X, (int)newpos.Y);
        }
        private void MainWindow_Loaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                ItemWordWrap.Background = Settings.Instance.ViewLogWordWrap ? Brushes.LightGreen : Brushes.LightPink;
                textBox.TextWrapping = Settings.Instance.ViewLogWordWrap ? Avalonia.Media.TextWrapping.Wrap : Avalonia.Media.TextWrapping.NoWrap;
                // Wrapping alone is not enough, because the text box's inner ScrollViewer can
                // still scroll sideways. Turning horizontal scrolling off makes lines wrap at the
                // visible width. If no ScrollViewer is found, only the wrap mode and button colour
                // change.
                var sc = (textBox.GetVisualDescendants().OfType<ScrollViewer>()).FirstOrDefault();
                if (sc != null)
                {
                    sc.HorizontalScrollBarVisibility = Settings.Instance.ViewLogWordWrap ? Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled : Avalonia.Controls.Primitives.ScrollBarVisibility.Auto;
                }
            }
            catch { }
            // Runs outside the try, so the data is filled even if the wrap setup throws.
            FillData();
        }
        protected override void OnOpened(EventArgs e)
        {
            if (Avalonia.Controls.Design.IsDesignMode)
                return;
            Position = newPosition;
            base.OnOpened(e);
        }
        private void FillData()
        {
            try
            {
                // The title is always the message block, whichever view is chosen below.
                Title = ThisItem.MessageBlock;
                if (ThisItem.RawObject != null)
                {
                    // The match is a substring test on the short type name. For example List`1,
                    // String[], Dictionary`2 and Hashtable all match, and the first rule that
                    // matches wins.
                    var type = ThisItem.RawObject.GetType().Name;
                    if (type.Contains("DataTable"))
                    {
                        ShowDataTable(ThisItem.RawObject);
                        return;
                    }
                    if (type.Contains("List") || type.Contains("[]"))
                    {
                        ShowListArray(ThisItem.RawObject);
                        return;
                    }
                    if (type.Contains("Hashtable") || type.Contains("Dictionary"))
                    {
                        ShowHashtableDictionary(ThisItem.RawObject);
                        return;
                    }
                    // Reached only when the stored object matched none of the three rules. Its
                    // string form is deserialized and the result is tested by the same rules in
                    // the same order.
                    dynamic obj = Serializer.Binary.Deserialize2($"{ThisItem.RawObject}");
                    type = obj.GetType().Name;
                    if (type.Contains("DataTable"))
                    {
                        ShowDataTable(obj);
                        return;
                    }
                    if (type.Contains("List") || type.Contains("[]"))
                    {
                        ShowListArray(obj);
                        return;
                    }
                    if (type.Contains("Hashtable") || type.Contains("Dictionary"))
                    {
                        ShowHashtableDictionary(obj);
                        return;
                    }
                    // When neither the stored object nor its deserialized form matches, ShowText
                    // deserializes the string form again and shows that result as text.
                    ShowText(ThisItem.RawObject);
                    return;
                }
                // With no raw object, the plain message text is shown in the first tab.
                mainTab.SelectedIndex = 0;
                textBox.Text = ThisItem.MessageText;
            }
            catch { }
        }
        private void ShowText(object rawObject)
        {
            try
            {
                mainTab.SelectedIndex = 0;
                // The text box gets the deserialized object's string form, not the raw string
                // itself.
                textBox.Text = $"{Serializer.Binary.Deserialize2($"{rawObject}")}";
            }
            catch { }
        }
        /// <summary>
        /// Builds a two-column Key/Value table. Each entry is read through dynamic Key and Value
        /// members, which Hashtable's DictionaryEntry and KeyValuePair both have. An entry that
        /// throws is skipped and the rest still load.
        /// </summary>
        private void ShowHashtableDictionary(dynamic rawObject)
        {
            try
            {
                mainTab.SelectedIndex = 1;
                App.DoEvents(10);
                var dataTable = new DataTable();
                dataTable.Columns.Add(new DataColumn(Languages.Properties.Resources.Key));
                dataTable.Columns.Add(new DataColumn(Languages.Properties.Resources.Value));
                foreach (var item in rawObject)
                {
                    try
                    {
                        dataTable.Rows.Add(
                            string.Format("{0}", item.Key),
                            string.Format("{0}", item.Value)
                        );
                    }
                    catch { }
                }
                SetTable(dataTable);
            }
            catch { }
        }
        /// <summary>
        /// Builds a single Value column with one row per element, each flattened by
        /// GetStringFromObject. A failing element is skipped.
        /// </summary>
        private void ShowListArray(dynamic rawObject)
        {
            try
            {
                mainTab.SelectedIndex = 1;
                App.DoEvents(10);
                var dataTable = new DataTable();
                dataTable.Columns.Add(new DataColumn(Languages.Properties.Resources.Value));
                foreach (var item in rawObject)
                {
                    try
                    {
                        dataTable.Rows.Add(
                            GetStringFromObject(item)
                        );
                    }
                    catch { }
                }
                SetTable(dataTable);
            }
            catch { }
        }
        /// <summary>
        /// Turns one element into cell text. Null becomes "[null]", a nested list or array is
        /// joined like "1 | 2 | 3", a nested dictionary becomes "a = 1 | b = 2", and anything else
        /// uses its default format. If any step throws, the default format is returned.
        /// </summary>
        private string GetStringFromObject(dynamic item)
        {
            try
            {
                if (item == null) return "[null]";
                string itemType = item.GetType().Name;
                if (itemType.Contains("List") || itemType.Contains("[]"))
                {
                    return string.Join(" | ", item);
                }
                if (itemType.Contains("Hashtable") || itemType.Contains("Dictionary"))
                {
                    var builder = new List<string>();
                    foreach (var di in item)
                    {
                        builder.Add(string.Format("{0} = {1}", di.Key, di.Value));
                    }
                    return string.Join(" | ", builder);
                }
                return string.Format("{0}", item);
            }
            catch { return string.Format("{0}", item); }
        }
        private void ShowDataTable(dynamic rawObject)
        {
            try
            {
                mainTab.SelectedIndex = 1;
                App.DoEvents(10);
                // Works on a copy, so ProcessedDataTable's column rewrite leaves the logged table
                // as it was. A non-DataTable gives null from the as-cast, Copy throws, and the
                // grid keeps its previous content.
                DataTable dataTable = (rawObject as DataTable).Copy();
                ProcessedDataTable(ref dataTable);
                SetTable(dataTable);
            }
            catch { }
        }
        /// <summary>
        /// Rebuilds the grid's columns for dt: old columns are removed from the end, the
        /// DefaultView becomes the items source, and one column is added per table column. Bool
        /// columns get check boxes and all others get text.
        /// </summary>
        private void SetTable(DataTable dt)
        {
            try
            {
                while (data_datatable.Columns.Count > 0)
                {
                    data_datatable.Columns.RemoveAt(data_datatable.Columns.Count - 1);
                }
                data_datatable.ItemsSource = dt.DefaultView;
                // The bound table is kept in Tag because SaveDataTable reads it from there.
                data_datatable.Tag = dt;
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.DataType == typeof(bool))
                    {
                        data_datatable.Columns.Add(
                        new Avalonia.Controls.DataGridCheckBoxColumn
                        {
                            Header = column.ColumnName,
                            Width = new Avalonia.Controls.DataGridLength(1, Avalonia.Controls.DataGridLengthUnitType.Auto),
                            Binding = new Avalonia.Data.Binding($"Row.ItemArray[{column.Ordinal}]")
                        }
                    );
                    }
                    else
                    {
                        data_datatable.Columns.Add(
                        new Avalonia.Controls.DataGridTextColumn
                        {
                            Header = column.ColumnName,
                            Width = new Avalonia.Controls.DataGridLength(1, Avalonia.Controls.DataGridLengthUnitType.Auto),
                            Binding = new Avalonia.Data.Binding($"Row.ItemArray[{column.Ordinal}]")
                        }
                    );
                    }

                }
            }
            catch { }
        }
        /// <summary>
        /// Replaces each DataTable-typed column with a DataTableItem column of the same name and
        /// position, so cells show a label instead of a whole table. Cells that hold no table
        /// become null. For columns A, B (DataTable), C, only B is rebuilt, and the result is A, B
        /// (DataTableItem), C.
        /// </summary>
        private void ProcessedDataTable(ref DataTable dt)
        {
            try
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (dt.Columns[i].DataType == typeof(DataTable))
                    {
                        string colName = dt.Columns[i].ColumnName;
                        // Cell values are saved per row before the column is dropped, because
                        // removing it discards them.
                        var tmpt = new List<object>();
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            if (dt.Rows[j][i] is DataTable _dt)
                            {
                                tmpt.Add(new DataTableItem() { Table = _dt });
                            }
                            else
                            {
                                tmpt.Add(null);
                            }
                            dt.Rows[j][i] = null;
                        }
                        dt.Columns.RemoveAt(i);
                        // Add appends at the end, and SetOrdinal(i) moves the column back so later
                        // columns keep their indexes for the rest of the loop.
                        dt.Columns.Add(colName, typeof(DataTableItem)).SetOrdinal(i);
                        for (int j = 0; j < dt.Rows.Count; j++)
                        {
                            dt.Rows[j][i] = tmpt[j];
                        }
                    }
                }
            }
            catch { }
        }
        //button handlers
        private void but_close_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // Closes this window only.
            Close();
        }
        private void Cut_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // The Cut, Copy, Paste and Select All handlers act only on the text box, whichever tab
            // is shown.
            textBox.Cut();
        }
        private void Copy_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            textBox.Copy();
        }
        private void Paste_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            textBox.Paste();
        }
        private void SelectAll_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            textBox.SelectAll();
        }
        /// <summary>
        /// On the table tab, saving goes to SaveDataTable. Otherwise the text box content is
        /// written as UTF-8 to the chosen file.
        /// </summary>
        private async void SaveAll_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                if (mainTab.SelectedIndex == 1)
                {
                    SaveDataTable();
                    return;
                }
                var folderOptions = new Avalonia.Platform.Storage.FilePickerSaveOptions
                {
                    Title = Languages.Properties.Resources.SaveAll,
                    DefaultExtension = ".txt",
                    FileTypeChoices = new List<Avalonia.Platform.Storage.FilePickerFileType> {
                                new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.TextFiles){ Patterns = ["*.txt"],MimeTypes=["*/*"] },
                                new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles){ Patterns = ["*.*"],MimeTypes=["*/*"] },
                    }.ToArray(),
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage()
                };
                // The picker comes from the main window's storage provider. A null result means
                // the dialog was cancelled and nothing is written.
                var folders = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(folderOptions);
                if (folders != null)
                {
                    System.IO.File.WriteAllText(folders.GetPath(), textBox.Text, System.Text.Encoding.UTF8);
                }
            }
            catch { }
        }
        /// <summary>
        /// Saves the table held in the grid's Tag. An extension of exactly ".xlsx" (case-sensitive)
        /// writes a workbook. Any other extension, including ".csv" or ".XLSX", writes CSV.
        /// </summary>
        private async void SaveDataTable()
        {
            try
            {
                var folderOptions = new Avalonia.Platform.Storage.FilePickerSaveOptions
                {
                    Title = Languages.Properties.Resources.SaveAll,
                    DefaultExtension = ".xlsx",
                    FileTypeChoices = new List<Avalonia.Platform.Storage.FilePickerFileType> {
                                new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.DataTableXlsxFiles){ Patterns = ["*.xlsx"],MimeTypes=["*/*"] },
                                new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.DataTableCsvFiles){ Patterns = ["*.csv"],MimeTypes=["*/*"] },
                                new Avalonia.Platform.Storage.FilePickerFileType(Languages.Properties.Resources.AllFiles){ Patterns = ["*.*"],MimeTypes=["*/*"] },
                    }.ToArray(),
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage()
                };
                var folders = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(folderOptions);
                if (folders != null)
                {
                    var f = folders.GetPath();
                    if (System.IO.Path.GetExtension(f) == ".xlsx")
                        ClassExcelFile.SaveXLSXFile((DataTable)data_datatable.Tag, f);
                    else
                        ClassExcelFile.SaveCSVFile((DataTable)data_datatable.Tag, f);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, a failure here is shown to the user in an error box.
                await MessageBox.MessageError(this, ex.Message);
            }
        }
        /// <summary>
        /// Only on the text tab: the text is parsed as JSON and replaced by an indented copy. Text
        /// that doesn't parse is left as it was, because the exception is caught.
        /// </summary>
        private void JSONViewer_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                if (mainTab.SelectedIndex == 0)
                {
                    var obj = Newtonsoft.Json.JsonConvert.DeserializeObject<dynamic>(textBox.Text);
                    textBox.Text = Newtonsoft.Json.JsonConvert.SerializeObject(obj, Newtonsoft.Json.Formatting.Indented);
                }
            }
            catch { }
        }
        /// <summary>
        /// Flips the shared word-wrap setting and applies the same three changes as on load. The
        /// setting is then saved, so later windows open in the same mode.
        /// </summary>
        private void WordWrap_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            try
            {
                Settings.Instance.ViewLogWordWrap = !Settings.Instance.ViewLogWordWrap;
                ItemWordWrap.Background = Settings.Instance.ViewLogWordWrap ? Brushes.LightGreen : Brushes.LightPink;
                textBox.TextWrapping = Settings.Instance.ViewLogWordWrap ? Avalonia.Media.TextWrapping.Wrap : Avalonia.Media.TextWrapping.NoWrap;
                var sc = (textBox.GetVisualDescendants().OfType<ScrollViewer>()).FirstOrDefault();
                if (sc != null)
                {
                    sc.HorizontalScrollBarVisibility = Settings.Instance.ViewLogWordWrap ? Avalonia.Controls.Primitives.ScrollBarVisibility.Disabled : Avalonia.Controls.Primitives.ScrollBarVisibility.Auto;
                }
                // Forces a layout pass so the new wrapping and scroll-bar mode show at once.
                UpdateLayout();
                Settings.Instance.Save();

            }
            catch { }
        }
    }
}
