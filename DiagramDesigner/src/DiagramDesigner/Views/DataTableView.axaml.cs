/*
 * Keeps a DataGrid's columns in step with the DataTable of a DataTableViewModel and sends toolbar
 * clicks to that model. On load the view takes the model from DataContext, subscribes to
 * DataTableChanged and runs one sync at once. Each sync adds a text column for every table column
 * that no header matches, and removes grid columns whose header matches no table column. Every
 * grid column binds to "Row" through its own CellConverter, which reads a cell by column name and
 * writes edits back into the model's table by row index. Exceptions in the handlers are caught and
 * dropped.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data.Converters;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.VisualTree;
using DiagramDesigner.ViewModels;
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace DiagramDesigner.Views;

public partial class DataTableView : UserControl
{
    #region 定义变量与初始化
    /// <summary>
    /// Taken from DataContext on load, and by each button handler if it is still null.
    /// </summary>
    internal DataTableViewModel? ThisModel;
    public DataTableView()
    {
        InitializeComponent();
        // In the designer no Loaded handler is attached, so no model is looked up.
        if (Avalonia.Controls.Design.IsDesignMode)
        {
            return;
        }

        Loaded += DataTableView_Loaded;
    }

    private void DataTableView_Loaded(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null) ThisModel = DataContext as DataTableViewModel;
            ThisModel.DataTableChanged += ThisModel_DataTableChanged;
            // One sync runs right away so the grid matches a table that was set before the event
            // was subscribed.
            ThisModel_DataTableChanged(null, null);
        }
        catch { }
    }

    #endregion 定义变量与初始化

    private void ThisModel_DataTableChanged(object? sender, EventArgs e)
    {
        if (ThisModel.DataTable != null)
        {
            try
            {
                // Headers are matched to column names as text; appending "" turns a null header
                // into an empty string.
                for (int i = 0; i < ThisModel.DataTable.Columns.Count; i++)
                {
                    bool thisHas = false;
                    foreach (var obj in MainDataGrid.Columns)
                    {
                        if (obj.Header + "" == ThisModel.DataTable.Columns[i].ColumnName)
                        {
                            thisHas = true;
                        }
                    }
                    if (!thisHas)
                    {
                        // Each column gets its own converter with the column name as parameter, so
                        // reads and writes know which cell they touch.
                        MainDataGrid.Columns.Add(new DataGridTextColumn
                        {
                            FontSize = 12,
                            IsReadOnly = false,
                            Header = ThisModel.DataTable.Columns[i].ColumnName,
                            Binding = new Avalonia.Data.Binding("Row")
                            {
                                Mode = Avalonia.Data.BindingMode.Default,
                                Converter = new CellConverter(this),
                                ConverterParameter = ThisModel.DataTable.Columns[i].ColumnName ?? "",
                            }
                        });
                    }
                }
                // Second pass removes stale columns; columns that still match are kept, not
                // rebuilt.
                for (int i = 0; i < MainDataGrid.Columns.Count; i++)
                {
                    bool thisHas = false;
                    foreach (DataColumn obj in ThisModel.DataTable.Columns)
                    {
                        if ((obj.ColumnName ?? "") == (MainDataGrid.Columns[i].Header + ""))
                        {
                            thisHas = true;
                        }
                    }
                    if (!thisHas)
                    {
                        MainDataGrid.Columns.RemoveAt(i);
                        // After RemoveAt the next column shifts into index i. Stepping back keeps
                        // it from being skipped: with A, B, C and A stale, A goes at 0, i becomes
                        // -1 then 0, and B is checked.
                        i--;
                    }
                }
            }
            catch { }
        }
    }

    private void ButAddColumn_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null) ThisModel = DataContext as DataTableViewModel;
            ThisModel.AddColumn();
        }
        catch { }
    }

    private void ButDeleteColumn_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null) ThisModel = DataContext as DataTableViewModel;
            // The column to delete comes from the grid's current cell; with no current cell
            // nothing is deleted.
            DataGridCell currentCell = GetCurrentCell();
            if (currentCell == null)
            {
                return;
            }
            int index = currentCell.GetColumnIndex();
            ThisModel.DeleteColumn(index);
        }
        catch { }
    }

    private void ButAddRow_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null) ThisModel = DataContext as DataTableViewModel;
            ThisModel.AddRow();
        }
        catch { }
    }

    private void ButDeleteRow_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null) ThisModel = DataContext as DataTableViewModel;
            // A null or non-DataRowView selection reaches the model as null.
            ThisModel.DeleteRow(MainDataGrid.SelectedItem as DataRowView);
        }
        catch { }
    }

    private void ButChangeColumnTypes_Click(object? sender, RoutedEventArgs e)
    {
        try
        {
            if (ThisModel == null) ThisModel = DataContext as DataTableViewModel;
            ThisModel.OnChangeColumnTypes();
        }
        catch { }
    }


    /// <summary>
    /// Walks the visual tree: realised rows under the rows presenter, then the row whose cells
    /// presenter holds a child with the ":current" class, then that cell. Only realised rows are
    /// searched. Returns null when none is found or the lookup throws.
    /// </summary>
    private DataGridCell GetCurrentCell()
    {
        try
        {
            DataGridRow? currentRow = MainDataGrid.FindDescendantOfType<DataGridRowsPresenter>().Children
                .OfType<DataGridRow>()
                .FirstOrDefault(r => r.FindDescendantOfType<DataGridCellsPresenter>().Children
                    .Any(p => p.Classes.Contains(":current")));
            return currentRow?.FindDescendantOfType<DataGridCellsPresenter>().Children.OfType<DataGridCell>().FirstOrDefault(p => p.Classes.Contains(":current"));
        }
        catch
        {
            return null;
        }
    }

    public class CellConverter : IValueConverter
    {
        private DataTableView? _window;
        /// <summary>
        /// -1 means no row has been converted yet.
        /// </summary>
        private int RowIndex = -1;
        public CellConverter(DataTableView v)
        {
            this._window = v;
        }
        public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            try
            {
                string column = $"{parameter}";
                if (value is DataRow row)
                {
                    // Each converter instance serves one grid column, so RowIndex is shared by
                    // every row in that column. It ends up holding the row of the latest Convert
                    // call; ConvertBack takes an edit's row from the focused edit box instead.
                    RowIndex = row.Table.Rows.IndexOf(row);
                    // The cell is shown as text; DBNull formats as an empty string.
                    return $"{row[column]}";
                }
            }
            catch { }
            // Values that are not DataRows, and a missing column, show as empty.
            return "";
        }
        public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
        {
            // The user's edit comes from the focused edit box of the current column; rows shown
            // later, as by a scroll, write back the value they show into their own row.
            if (TopLevel.GetTopLevel(_window)?.FocusManager?.GetFocusedElement() is TextBox { DataContext: DataRowView editedView } box && box.Text == $"{value}" && $"{_window.MainDataGrid.CurrentColumn?.Header}" == $"{parameter}")
                RowIndex = editedView.Row.Table.Rows.IndexOf(editedView.Row);
            // With no known row, the edit is dropped and null is returned.
            if (RowIndex >= 0)
            {
                try
                {
                    string column = $"{parameter}";
                    // Writes into the model's table by index rather than into the bound row. A
                    // value the column rejects throws, the write is skipped and the cell keeps its
                    // old value.
                    _window.ThisModel.DataTable.Rows[RowIndex][column] = value;
                }
                catch { }
                // Returns the row so the bound Row value stays a DataRow.
                return _window.ThisModel.DataTable.Rows[RowIndex];
            }
            return null;
        }
        /// <summary>
        /// Returns a new instance for value types, such as 0 for int. Returns null for reference
        /// types or when creation throws.
        /// </summary>
        private object GetDefaultValue(Type t)
        {
            try
            {
                if (t.IsValueType)
                    return Activator.CreateInstance(t);
            }
            catch { }
            return null;
        }
    }
}
