/*
 * Lets the user rename the columns of a DataTable and change their data types. The caller puts the
 * table in ThisDT; on Loaded the window fills a list of type names and one ColumnItem per column,
 * in column order. OK builds a schema copy with the edits, copies the rows into it and replaces
 * ThisDT, raising WindowClosed(true) only when something changed. The window closes with a bool
 * result: true from OK, false from Cancel.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;
using System.Collections.ObjectModel;
using System.Data;

namespace DiagramDesigner.Windows
{
    public partial class ChangeColumnTypesWindow : Window
    {
        public event EventHandler<bool>? WindowClosed;

        public ObservableCollection<string> ListColumnTypes { get; set; } = [];

        public DataTable? ThisDT;

        public ObservableCollection<ColumnItem> Items { get; set; } = [];

        public ChangeColumnTypesWindow()
        {
            InitializeComponent();
            // The designer preview stops here, before the data binding and the Loaded handler are
            // set up.
            if (Design.IsDesignMode)
            {
                return;
            }

            // The XAML binds to this window's own ListColumnTypes and Items.
            DataContext = this;

            Loaded += ChangeColumnTypesWindow_Loaded;
        }

        private void ChangeColumnTypesWindow_Loaded(object? sender, RoutedEventArgs e)
        {
            // Clearing first keeps the entries from doubling if Loaded runs again.
            ListColumnTypes.Clear();
            // These are short Type.Name values such as "Int32", the same form FillData reads from
            // DataColumn.DataType.Name, so a column's current type matches an entry in this list.
            ListColumnTypes.Add(typeof(string).Name);
            ListColumnTypes.Add(typeof(int).Name);
            ListColumnTypes.Add(typeof(double).Name);
            ListColumnTypes.Add(typeof(decimal).Name);
            ListColumnTypes.Add(typeof(DateTime).Name);
            ListColumnTypes.Add(typeof(bool).Name);
            ListColumnTypes.Add(typeof(byte).Name);
            ListColumnTypes.Add(typeof(char).Name);
            ListColumnTypes.Add(typeof(Guid).Name);
            ListColumnTypes.Add(typeof(short).Name);
            ListColumnTypes.Add(typeof(long).Name);
            ListColumnTypes.Add(typeof(sbyte).Name);
            ListColumnTypes.Add(typeof(float).Name);
            ListColumnTypes.Add(typeof(TimeSpan).Name);
            ListColumnTypes.Add(typeof(ushort).Name);
            ListColumnTypes.Add(typeof(uint).Name);
            ListColumnTypes.Add(typeof(ulong).Name);
            ListColumnTypes.Add(typeof(DataTable).Name);
            ListColumnTypes.Add(typeof(System.Collections.Hashtable).Name);
            FillData();
        }

        private void FillData()
        {
            try
            {
                Items.Clear();
                // When ThisDT is null the lifted comparison is false, so Items stays empty.
                for (int i = 0; i < ThisDT?.Columns.Count; i++)
                {
                    DataColumn col = ThisDT.Columns[i];
                    ColumnItem newColumnItem = new()
                    {
                        ColumnName = col.ColumnName,
                        ColumnType = col.DataType.Name ?? ""
                    };
                    Items.Add(newColumnItem);
                }
            }
            catch { }
        }

        private void but_ok_Click(object? sender, RoutedEventArgs e)
        {
            try
            {
                bool somethingwaschanged = false;
                // Clone copies the schema without rows; a column's DataType can only be changed
                // while its table holds no data.
                DataTable newDT = ThisDT!.Clone();
                // Items[i] is matched to column i by index, which relies on FillData having added
                // the items in column order.
                for (int i = 0; i < Items.Count; i++)
                {
                    string thisColumn = ThisDT!.Columns[i].ColumnName;
                    string newColumn = Items[i].ColumnName ?? "";
                    string thisType = ThisDT!.Columns[i].DataType.Name;
                    string itemType = Items[i].ColumnType ?? "";
                    if (thisColumn != newColumn)
                    {
                        somethingwaschanged = true;
                        // The rename is also applied to ThisDT itself, so it still holds when the
                        // type conversion does not finish.
                        ThisDT.Columns[i].ColumnName = newColumn;
                        newDT.Columns[i].ColumnName = newColumn;
                    }
                    if (thisType != itemType)
                    {
                        somethingwaschanged = true;
                        if (itemType == "DataTable")
                        {
                            newDT.Columns[i].DataType = typeof(DataTable);
                        }
                        else if (itemType == "Hashtable")
                        {
                            newDT.Columns[i].DataType = typeof(System.Collections.Hashtable);
                        }
                        else
                        {
                            // Other names are resolved in the System namespace, e.g. "Int32"
                            // becomes "System.Int32"; DataTable and Hashtable are set above
                            // because they live in other namespaces.
                            newDT.Columns[i].DataType = Type.GetType("System." + itemType)!;
                        }
                    }
                }
                if (somethingwaschanged)
                {
                    for (int row = 0; row < ThisDT.Rows.Count; row++)
                    {
                        // Rows are copied only after the schema edits, so each value goes into the
                        // new column types.
                        newDT.ImportRow(ThisDT.Rows[row]);
                    }
                    // The caller reads the new table back from ThisDT.
                    ThisDT = newDT;
                    WindowClosed?.Invoke(this, true);
                }
            }
            catch { }
            Close(true);
        }

        private void but_cancel_Click(object? sender, RoutedEventArgs e)
        {
            Close(false);
        }

        public class ColumnItem
        {
            public string ColumnName { get; set; } = "";
            public string ColumnType { get; set; } = "";
        }
    }
}
