/*
 * Shows logged variables in a data grid and lets the VariableViewModel drive it through the
 * IVariableViewCommand interface. On the first Loaded event it hands itself to the view model,
 * creates a 100 ms timer and builds the grid, refilling it from the rows kept in
 * StaticData.VariableRows. AddLog puts each new row into both the grid and that static list and
 * then restarts the timer. Only when no further AddLog call arrives within 100 ms does a tick
 * redraw the grid and scroll to the bottom. The lookup methods read the LogItem stored in the
 * hidden column 0 of each row.
 */
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using System;
using System.Collections.Generic;
using Avalonia.PropertyGrid;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using ControlDataGrid;

namespace DiagramDesigner.Views;

public partial class VariableView : UserControl, ViewModels.IVariableViewCommand
{
    /// <summary>
    /// Created in VariableView_Loaded. AddLog restarts it on every call, so a burst of additions
    /// leads to a single refresh.
    /// </summary>
    private DispatcherTimer ChangedTimer;

    /// <summary>
    /// Loaded can be raised more than once for the same control, so this flag keeps the setup from
    /// running twice.
    /// </summary>
    private bool IsInternalLoaded = false;
    public VariableView()
    {
        InitializeComponent();
        // In the designer no Loaded handler is attached, so neither the view model lookup nor the
        // grid setup runs there.
        if (Design.IsDesignMode) return;
        Loaded += VariableView_Loaded;
    }

    private void VariableView_Loaded(object sender, RoutedEventArgs e)
    {
        if (IsInternalLoaded)
            return; // Nếu sự kiện đã được xử lý, không làm gì cả
        IsInternalLoaded = true; // Đánh dấu rằng sự kiện đã được xử lý

        // The DataContext has to be a VariableViewModel when Loaded fires, because the view
        // registers itself through ThisView.
        var MySelf = (this.DataContext as ViewModels.VariableViewModel);
        MySelf.ThisView = this;


        //Changed timer cho log
        ChangedTimer = new DispatcherTimer();
        ChangedTimer.Tick += ChangedTimer_Tick;
        ChangedTimer.Interval = TimeSpan.FromMilliseconds(100); //0.1 second. Không bị dính chớt khi nhanh

        InitalizeListLog();
    }



    private void InitalizeListLog()
    {

        listVariable.vScrollBar = listVariableVScroll;
        listVariable.hScrollBar = listVariableHScroll;

        listVariable.CellDoubleClick += ListVariable_CellDoubleClick;

        listVariable.Initialize(Settings.Instance.IsDarkTheme);

        // Columns are added only when the grid has none, so a second initialisation does not
        // duplicate them. The hidden first column carries the LogItem itself.
        if (listVariable.Columns.Count == 0)
        {
            listVariable.Columns.Add(new ControlDataGrid.ControlDataGrid.DataColumn() { HeaderText = "obj", Type = ControlDataGrid.ControlDataGrid.DataColumnType.DataColumnString, Visible = false });
            listVariable.Columns.Add(new ControlDataGrid.ControlDataGrid.DataColumn() { HeaderText = Languages.Properties.Resources.LogHeaderName, Type = ControlDataGrid.ControlDataGrid.DataColumnType.DataColumnString });
            listVariable.Columns.Add(new ControlDataGrid.ControlDataGrid.DataColumn() { HeaderText = Languages.Properties.Resources.LogHeaderVariableText, Type = ControlDataGrid.ControlDataGrid.DataColumnType.DataColumnString, FitWidth = true });
            listVariable.Columns.Add(new ControlDataGrid.ControlDataGrid.DataColumn() { HeaderText = Languages.Properties.Resources.LogHeaderType, Type = ControlDataGrid.ControlDataGrid.DataColumnType.DataColumnString });
        }

        listVariable.ReCalculateWidth = true; //Tính lại toàn bộ chứ không xử lý vẽ lại bằng cách lưu lại nội dung. (Sẽ hơi chậm)
        listVariable.EmptyStatus = Languages.Properties.Resources.VariableEmptyStatus;
        try
        {
            // The static VariableRows holds the rows that survive a reload of the panel. They are
            // copied into the grid and the shared list keeps them, and AddLog adds the newer ones.
            if (ControlDataGrid.StaticData.VariableRows.Count > 0)
            {
                // Clear followed by AddRange replaces the grid rows with the saved rows, and the
                // static list keeps referring to the same row objects.
                listVariable.RowsOriginal.Clear();
                listVariable.RowsOriginal.AddRange(ControlDataGrid.StaticData.VariableRows);
            }
        }
        catch { }

        listVariable.UpdateData();
    }

    private void ListVariable_CellDoubleClick(object sender, ControlDataGrid.DataGridViewCellEventArgs e)
    {
        try
        {
            LogItem SelectedItem = GetSelectedItem();
            if (SelectedItem is null) return;

            // A double-click in the name column asks the view model to send the variable to the
            // console. Any other column opens a detail window for the item.
            if (e.ColumnIndex == 1)
            {
                (this.DataContext as ViewModels.VariableViewModel).OnMenuSendVarToConsole();
            }
            else
            {
                ViewLogItemWindow viewLogItemWindow = new ViewLogItemWindow();
                viewLogItemWindow.ThisItem = SelectedItem;
                viewLogItemWindow.Show();
            }

        }
        catch { }
    }

    private void ChangedTimer_Tick(object sender, EventArgs e)
    {
        // Stopping the timer first makes each tick fire only once.
        ChangedTimer.Stop();
        try
        {
            // After the first load the grid uses its faster redraw path instead of recalculating
            // every width.
            listVariable.ReCalculateWidth = false;
            listVariable.UpdateData();
            listVariable.ScrollBottom(false);
        }
        catch { }
    }


    public void AddLog(LogItem item)
    {
        ChangedTimer.Stop();
        try
        {
            // Once there are more than 30000 rows, the oldest 1000 are dropped before the new one
            // is added. For example, 30001 rows become 29001, and 29002 after the add.
            if (listVariable.RowsOriginal.Count > 30000) listVariable.RowsOriginal.RemoveRange(0, 1000);

            // The array is sized by the column count, and indexes 0 to 3 match the four columns
            // set up in InitalizeListLog.
            object[] cellValues = new object[listVariable.ColumnCount];
            cellValues[0] = item;
            cellValues[1] = item.MessageBlock;
            cellValues[2] = item.MessageText;
            cellValues[3] = item.MessageType;

            int idx = listVariable.RowsOriginal.Add(cellValues);
            // The item's colour passes through the theme manager so that it suits the current
            // theme.
            listVariable.RowsOriginal[idx].ForeColor = App.cThemeManager.Apply(item.ForegroundColor.ToColor()).ToSKColor();

            try
            {
                ControlDataGrid.StaticData.VariableRows.Add(listVariable.RowsOriginal[idx]);
            }
            catch { }
        }
        catch { }
        finally
        {
            // Because this runs in finally, the refresh is scheduled even when adding the row
            // failed.
            ChangedTimer.Start();
        }
    }

    public bool IsLogExists()
    {
        try
        {
            return listVariable.RowCount > 0;
        }
        catch { return false; }
    }

    public void LogClear()
    {
        try
        {
            listVariable.RowsOriginal.Clear();
            listVariable.Rows.Clear();
            // The static list is cleared as well, so reloading the panel does not bring the rows
            // back.
            ControlDataGrid.StaticData.VariableRows.Clear();
            listVariable.UpdateData();
        }
        catch { }
    }

    public async void CopyToClipboard()
    {
        try
        {
            var row = listVariable.SelectedRow;
            if (row is not null)
            {
                LogItem item = row[0].Value as LogItem;
                // The method is async void, so the try block is what catches a failing clipboard
                // write.
                await Clipboard.Get().SetTextAsync(item.MessageText);
            }

        }
        catch { }
    }

    public LogItem GetSelectedItem()
    {
        var row = listVariable.SelectedRow;
        if (row is null) return null;

        // Returns null when no row is selected or when column 0 holds something other than a
        // LogItem.
        if (row[0].Value is not LogItem item) return null;

        return item;
    }

    /// <summary>
    /// Find log with Filter send to inpput
    /// </summary>
    /// <param name="text"></param>
    public void SetFilter(string text)
    {
        try
        {
            //Find column Name
            var col = listVariable.Columns[1];
            // The filter on the name column is created on first use. UpdateData runs only when the
            // text actually changes.
            if (col.Filter is null) col.Filter = new ControlDataGrid.ControlDataGrid.ColumnFilter();
            if (listVariable.Columns[1].Filter.Text != text)
            {
                listVariable.Columns[1].Filter.Text = text;
                listVariable.UpdateData();
            }
        }
        catch { }
    }

    public List<LogItem> GetCurrentItems()
    {

        List<LogItem> items = new();

        try
        {
            // Scans from the last row backwards and stops at the first item whose MessageBlock is
            // empty. For example, rows A, empty, B, C give C then B, newest first.
            for (int i = listVariable.RowCount - 1; i >= 0; i--)
            {
                if (listVariable.Rows[i][0].Value is LogItem item)
                {
                    if (Extensions.IsEmpty(item.MessageBlock)) break;

                    items.Add(item);
                }
            }
        }
        catch { }

        return items;
    }

    public LogItem FindLastItem(string messageBlock)
    {
        try
        {
            for (int i = listVariable.RowCount - 1; i >= 0; i--)
            {
                if (listVariable.Rows[i][0].Value is LogItem item)
                {
                    if (Extensions.IsEmpty(item.MessageBlock)) break;

                    // The comparison ignores case and returns the newest match found before the
                    // scan stops.
                    if (item.MessageBlock.Equals(messageBlock, StringComparison.OrdinalIgnoreCase)) return item;
                }
            }
        }
        catch { }

        return null;
    }
}
