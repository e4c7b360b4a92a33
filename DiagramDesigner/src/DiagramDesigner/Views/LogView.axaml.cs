/*
 * Shows log entries in a grid table and lets the user clear, copy or save them. AddLog puts each
 * LogItem into a row whose hidden first cell holds the item itself. It also adds that row to
 * StaticData.LogRows, so a view built again later can restore the rows. Redrawing is debounced:
 * every AddLog stops a 100 ms DispatcherTimer and starts it again, and only its Tick refreshes and
 * scrolls the grid. That timer is created in the Loaded handler, so AddLog relies on Loaded having
 * run first.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Platform.Storage;
using Avalonia.Styling;
using Avalonia.Threading;
using ControlDataGrid;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using DiagramDesigner.ViewModels;
using Languages.Properties;
using MsBox.Avalonia.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using static ControlDataGrid.ControlDataGrid;

namespace DiagramDesigner.Views;

/// <summary>
/// Окно лога
/// </summary>
public partial class LogView : UserControl, ILogViewCommand
{
    #region Attributes
    /// <summary>
    /// Debounce timer: created in LogView_Loaded, stopped and restarted by each AddLog, and stopped
    /// by its own Tick, so a burst of messages causes one refresh.
    /// </summary>
    DispatcherTimer? ChangedTimer = null;

    string? previousLogDirectory;
    #endregion

    #region Initialization
    public LogView()
    {
        InitializeComponent();
        // In the designer there is no LogViewModel or settings to use, so setup stops before the
        // Loaded handler is hooked.
        if (Design.IsDesignMode)
        {
            return;
        }

        Loaded += LogView_Loaded;
    }

    bool IsInternalLoaded = false;
    /// <summary>
    /// Loaded can fire again when the control re-enters the visual tree; the IsInternalLoaded flag
    /// keeps the timer and grid event handlers from being created and subscribed a second time.
    /// </summary>
    private void LogView_Loaded(object? sender, RoutedEventArgs e)
    {
        if (IsInternalLoaded)
        {
            return;
        }
        IsInternalLoaded = true;

        (DataContext as LogViewModel)!.ThisView = this;
        ChangedTimer = new DispatcherTimer();
        ChangedTimer.Tick += new EventHandler(ChangedTimer_Tick);
        ChangedTimer.Interval = TimeSpan.FromMilliseconds(100);

        InitalizeListLog();
    }

    /// <summary>
    /// Инициализация списка лога
    /// </summary>
    void InitalizeListLog()
    {
        // The scroll bars are attached before Initialize is called.
        listLog.vScrollBar = listLogVScroll;
        listLog.hScrollBar = listLogHScroll;
        listLog.CellContentClick += new EventHandler<NamedDataGridViewCellEventArgs>(ListLog_CellContentClick);
        listLog.CellDoubleClick += new EventHandler<DataGridViewCellEventArgs>(ListLog_CellDoubleClick);
        listLog.Initialize(Settings.Instance.IsDarkTheme);
        // Columns are created only for an empty grid. Their order fixes the indexes used
        // elsewhere: 0 is the hidden LogItem, 1 the time, 2 the block link, 3 the text and 4 the
        // type.
        if (listLog.Columns.Count == 0)
        {
            listLog.Columns.Add(new DataColumn() { HeaderText = "obj", Type = DataColumnType.DataColumnString, Visible = false });
            listLog.Columns.Add(new DataColumn() { HeaderText = Languages.Properties.Resources.LogHeaderTime, Type = DataColumnType.DataColumnDateTime });
            listLog.Columns.Add(new DataColumn() { HeaderText = Languages.Properties.Resources.LogHeaderBlockAndCommand, Type = DataColumnType.DataColumnDarkLink });
            listLog.Columns.Add(new DataColumn() { HeaderText = Languages.Properties.Resources.LogHeaderText, Type = DataColumnType.DataColumnString, FitWidth = true });
            listLog.Columns.Add(new DataColumn() { HeaderText = Languages.Properties.Resources.LogHeaderType, Type = DataColumnType.DataColumnString });
        }
        // Widths are recalculated for this first fill; the timer's Tick turns this off so later
        // refreshes keep the current widths.
        listLog.ReCalculateWidth = true;
        listLog.EmptyStatus = Languages.Properties.Resources.LogEmptyStatus;

        //Если таблица уже была заполнена, добавляем строки из памяти
        try
        {
            // When the view is created again, the rows kept in StaticData are copied back into the
            // grid. The list keeps them, so a later rebuild shows them again with the newer rows.
            if (StaticData.LogRows.Count > 0)
            {
                // The grid is cleared first so restored rows are not added on top of rows it
                // already holds.
                listLog.Rows.Clear();
                listLog.Rows.AddRange([.. StaticData.LogRows]);
            }
        }
        catch { }

        listLog.UpdateData();
    }


    private void ListLog_CellDoubleClick(object? sender, DataGridViewCellEventArgs e)
    {
        try
        {
            var item = GetSelectedItem();
            if (item == null)
            {
                return;
            }

            // Only a double click on the text or type column opens the detail window; other
            // columns do nothing.
            if ((e.ColumnIndex == 3) || (e.ColumnIndex == 4))
            {
                new ViewLogItemWindow() { ThisItem = item }.Show();
            }
        }
        catch { }
    }

    /// <summary>
    /// Обработчик клика по лог.элементу вываливает команду на выполнение
    /// </summary>
    private void ListLog_CellContentClick(object? sender, NamedDataGridViewCellEventArgs e)
    {
        try
        {
            var item = GetSelectedItem();
            if (item == null)
            {
                return;
            }

            // Column 2 is the link column. A click there runs the block command only if the item
            // carries one.
            if (e.ColumnIndex == 2)
            {
                if (!item.IsMessageBlockCommand)
                {
                    return;
                }

                App.MainModel.RunDblClickCommand(item.MessageBlockCommand!);
            }
        }
        catch { }
    }
    #endregion

    #region Events
    //Обработчик таймера, обновляет список лога, чтобы не делать при каждом сообщении.
    private void ChangedTimer_Tick(object? sender, EventArgs e)
    {
        // The timer is stopped so it fires once per burst; the next AddLog starts it again.
        ChangedTimer!.Stop();
        try
        {
            listLog.ReCalculateWidth = false;
            listLog.UpdateData();
            listLog.ScrollBottom(!Settings.Instance.EnableAutoScrollLog);
        }
        catch { }
    }
    #endregion

    #region Public
    public void AddLog(LogItem item)
    {
        // The timer is stopped while the row is added and started again in finally, so Tick fires
        // 100 ms after the last item of a burst.
        ChangedTimer!.Stop();
        try
        {
            //Для оптимизации памяти
            if (listLog.Rows.Count > 30000)
            {
                // When the grid passes 30000 rows, the oldest 1000 are dropped: at 30001 rows the
                // next add leaves 29001 and then adds one, giving 29002.
                listLog.Rows.RemoveRange(0, 1000);
            }

            //Убираем одинаковые пустые сообщения
            if ((item.MessageText == "Paused on Step Into") 
                || (item.MessageText == "Paused on Step Over") 
                || (item.MessageText == "Paused on breakpoint expression")
                || (item.MessageText == "Paused on breakpoint"))
            {
                // For these pause messages, a repeat of the last row's text overwrites that row
                // instead of adding a new one.
                if (CheckLastMessage(item))
                {
                    return;
                }
            }

            // The slots follow the column order set in InitalizeListLog.
            var values = new object[listLog.ColumnCount];
            values[0] = item;
            values[1] = item.Time;
            values[2] = item.MessageBlock;
            // Each tab becomes three spaces for display; the LogItem in column 0 keeps the
            // original text.
            values[3] = item.MessageText.Replace("\t", "   ");
            values[4] = item.MessageType;
            var Index = listLog.Rows.Add(values);

            listLog.Rows[Index][3].IsBold = item.IsBold;

            // The item's color goes through the theme manager so it suits the current theme.
            listLog.Rows[Index].ForeColor = App.cThemeManager.Apply(item.ForegroundColor.ToColor()).ToSKColor();


            listLog[2, Index].ToolTip = item.MessageBlockToolTip;

            try
            {
                //Копия для удобного и быстрого доступа
                StaticData.LogRows.Add(listLog.Rows[Index]);
            }
            catch { }
        }
        catch (Exception ex)
        {
            App.cLog.Error(ex);
        }
        finally
        {
            // This runs on every path, including the early return for a repeated pause message.
            ChangedTimer!.Start();
        }
    }

    /// <summary>
    /// Compares the text in cell 3 of the last grid row with the new message. If they are equal, it
    /// puts the new item's values into that row, replaces the last entry of StaticData.LogRows with
    /// that row and returns true, so AddLog adds nothing. An empty grid or any exception returns
    /// false.
    /// </summary>
    private bool CheckLastMessage(LogItem item)
    {
        try
        {
            if (listLog.Rows.Count == 0)
            {
                return false;
            }

            DataRow last = listLog.Rows[listLog.Rows.Count-1];

            if ($"{last.Cells[3].Value}" == item.MessageText)
            {
                last.Cells[0].Value = item;
                last.Cells[1].Value = item.Time;
                last.Cells[2].Value = item.MessageBlock;
                last.Cells[3].Value = item.MessageText;
                last.Cells[4].Value = item.MessageType;
                if (StaticData.LogRows.Count > 0)
                {
                    StaticData.LogRows[StaticData.LogRows.Count - 1] = last;
                }
                return true;
            }
        }
        catch { }
        return false;
    }

    public bool IsLogExists()
    {
        try
        {
            // Any exception while reading the grid counts as an empty log.
            return listLog.RowCount > 0;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Очистка лога
    /// </summary>
    public void LogClear()
    {
        try
        {
            listLog.Rows.Clear();
            // The stored copy is cleared as well; otherwise a view built again would restore the
            // old rows.
            StaticData.LogRows.Clear();
            listLog.UpdateData();
        }
        catch { }
    }

    /// <summary>
    /// Скопировать в буфер обмена
    /// </summary>
    public async void CopyToClipboard()
    {
        try
        {
            // With a row selected, only that row's LogItem is copied. Without one, the user is
            // asked whether to copy every row.
            var selectedRow = listLog.SelectedRow;
            if (selectedRow != null)
            {
                if (selectedRow[0].Value is LogItem logItem)
                {
                    await Clipboard.Get().SetTextAsync(logItem.ToString());
                }
                return;
            }

            if (await MessageBox.MessageQuestion(Languages.Properties.Resources.NoLinesSelectedForCopying, "") == ButtonResult.Yes)
            {
                var sb = new StringBuilder();
                for (int i = 0; i < listLog.RowCount; i++)
                {
                    var logItem = listLog.Rows[i][0].Value as LogItem;
                    if (logItem != null)
                    {
                        // The newline goes only between items, so the text has no trailing line
                        // break; rows whose first cell is not a LogItem are skipped.
                        if (sb.Length > 0)
                        {
                            sb.Append(Environment.NewLine);
                        }
                        sb.Append(logItem.ToString());
                    }
                }
                await Clipboard.Get().SetTextAsync(sb.ToString());
            }
        }
        catch { }
    }

    /// <summary>
    /// Сохранить лог в файл
    /// </summary>
    public async void LogSave()
    {
        try
        {
            // The picker offers text files by default, with an all-files choice, and opens at the
            // directory remembered in the settings.
            var options = new FilePickerSaveOptions() { DefaultExtension = ".txt",
                                                        FileTypeChoices = [
                                                            new FilePickerFileType(Languages.Properties.Resources.TextFiles) { Patterns = ["*.txt"], MimeTypes = ["*/*"] },
                                                            new FilePickerFileType(Languages.Properties.Resources.AllFiles) { Patterns = ["*.*"] , MimeTypes = ["*/*"]} ],
                                                        SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage() };

            var path = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(options);

            if (path != null)
            {
                var sb = new StringBuilder();
                // Each row becomes one line from LogItem.ToString, with no line break after the
                // last one.
                for (int i = 0; i < listLog.RowCount; i++)
                {
                    var logItem = listLog.Rows[i][0].Value as LogItem;
                    if (sb.Length > 0)
                    {
                        sb.Append(Environment.NewLine);
                    }
                    sb.Append(logItem!.ToString());
                }

                var pathString = path.GetPath();

                File.WriteAllText(pathString, sb.ToString());

                // The directory of the chosen file is stored in previousLogDirectory.
                previousLogDirectory = Path.GetDirectoryName(pathString);
            }
        }
        catch { }
    }

    /// <summary>
    /// Returns the LogItem from hidden column 0 of the selected row, or null when no row is
    /// selected or that cell holds something else.
    /// </summary>
    public LogItem? GetSelectedItem()
    {
        DataRow row = listLog.SelectedRow;
        if (row == null)
        {
            return null;
        }

        if (row[0].Value is not LogItem item)
        {
            return null;
        }

        return item;
    }
    #endregion
}
