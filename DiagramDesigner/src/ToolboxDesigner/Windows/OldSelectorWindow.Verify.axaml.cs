/*
 * Sends the selected block's selector to outside processes and lets the user edit the selector
 * table in a DataGrid. The three capture handlers go through TcpServerSelector and send a
 * CR_VERIFYSELECTOR command carrying the block ID, internal name and type, and the project
 * directory. The highlight and verify handlers go through ModeDebugControl and send the table
 * converted by ToSelector. Each handler refuses to run in remote debug mode, logs that reason, and
 * drops any exception silently. CellConverter reads DataRow cells by column name and writes grid
 * edits back into the window's Table, which the later ToSelector calls read.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Timers;

using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;

using Avalonia.Markup.Xaml;
using Avalonia.Media.Imaging;

using DiagramDesigner;
using DiagramDesigner.Converters;
using DiagramDesigner.Functionality;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using DiagramDesigner.Server;

using Languages.Properties;

using PowerShellHost;

using ToolboxDesigner.Core;

namespace ToolboxDesigner.Windows;

public partial class OldSelectorWindow : Window, IControlClosedWindow
{
    /// <summary>
    /// Converter for DataGrid cells bound to a whole DataRow, with the column name passed as the
    /// converter parameter. One instance serves every row of its column, so ConvertBack writes
    /// the user's edit into the row of the focused edit box, and other writes into the row
    /// converted last.
    /// </summary>
    public class CellConverter : IValueConverter
    {
        /// <summary>
        /// The owning window supplies the focus manager, the DataGrid's current column and the
        /// Table that ConvertBack writes into.
        /// </summary>
        private OldSelectorWindow _window;
        /// <summary>
        /// -1 means no row has been converted yet; ConvertBack then writes nothing and returns
        /// null.
        /// </summary>
        private int RowIndex = -1;

        public CellConverter(OldSelectorWindow w)
        {
            _window = w;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The converter parameter names the column to read.
                string column = $"{parameter}";
                if (value is DataRow row)
                {
                    // The last row converted is remembered here so ConvertBack can find where to
                    // write the value the cell shows back; an edit goes to the edit box's row.
                    RowIndex = row.Table.Rows.IndexOf(row);
                    // An unknown column name makes the indexer throw; RowIndex has already been
                    // updated by then, and the catch falls through to the empty result below.
                    return row[column];
                }
            }
            catch {}

            // Values that are not a DataRow, and failed lookups, show as an empty cell.
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The user's edit comes from the focused edit box of the current column, and rows
            // shown by a scroll during the edit are converted after its row, so the box's own row
            // is the one written.
            if (_window.FocusManager?.GetFocusedElement() is TextBox { DataContext: DataRowView editedView } box && box.Text == $"{value}" && $"{_window.SelectorDataGrid.CurrentColumn?.Header}" == $"{parameter}")
                RowIndex = _window.Table.Rows.IndexOf(editedView.Row);
            // Without a known row the edit is dropped and null goes back to the binding.
            if (RowIndex >= 0)
            {
                try
                {
                    string column = $"{parameter}";
                    // The value is stored as its string form, so a null value becomes an empty
                    // string; a write that throws, such as one to an unknown column, is ignored.
                    _window.Table.Rows[RowIndex][column] = $"{value}";
                }
                catch {}

                // The DataRow goes back as the source value, matching the whole-row binding that
                // Convert reads from.
                return _window.Table.Rows[RowIndex];
            }

            return null;
        }
    }

    /// <summary>
    /// Sends the block to the capture side for verification, using the capture mode saved by the CV
    /// and default buttons; it runs the same checks, in the same order, as those two handlers.
    /// </summary>
    private async void VerifyCapture_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Stops only when the owning project, the current tab's or else the main project, has
            // no file and IsProjectPublished also reports false.
            if ((App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile == null && !await App.MainModel.IsProjectPublished(false, Settings.Instance.ModeDebugRemote)) return;

            if (Settings.Instance.ModeDebugRemote)
            {
                App.MainModel.AddLogError(Languages.Properties.Resources.DebugRemoteIncorrectMode);
                return;
            }

            // The TCP server must be running before the command can be sent; a failed start ends
            // the click without a log entry from this handler.
            if (!await TcpServerSelector.Instance.Start()) return;

            // A value already set is kept, so the block's InternalType property is read only on a
            // click that finds internalType unset.
            if (internalType == null) internalType = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "InternalType")?.Value;
            // A missing AlternateMethod property leaves this null, which the interpolation below
            // turns into nothing.
            var alternateMethod = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "AlternateMethod")?.Value;

            // This check comes after internalType is resolved, so a click rejected here still
            // caches internalType.
            if (string.IsNullOrEmpty(ID) || string.IsNullOrEmpty(internalName))
            {
                App.MainModel.AddLogError($"Error capture block: {ID} : {internalName}");
                return;
            }

            string mode = null;
            // Only a saved mode equal to CaptureCV selects "CV"; the default mode or any other
            // saved text leaves mode null.
            if (Settings.Instance.LastCaptureMode != Languages.Properties.Resources.CaptureDefault)
            {
                if (Settings.Instance.LastCaptureMode == Languages.Properties.Resources.CaptureCV) mode = "CV";
            }

            // The main window is minimized only after every check has passed, just before the
            // command is sent.
            App.MinimizedMainWindow();

            // PropertyName joins ThisPropertyName and AlternateMethod directly: for example "P"
            // and "X" give "PX", and "P" with no AlternateMethod gives "P".
            TcpServerSelector.Instance.SendMessage(new DiagramDesigner.Models.Command
            {
                CurrentRunMode = (int) CurrentRunMode.CR_VERIFYSELECTOR,
                BlockID = ID,
                BlockInternalName = internalName,
                BlockInternalType = internalType,
                CommandString = (App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile.DirectoryName,
                PropertyName = $"{ThisPropertyName}{alternateMethod}",
                Mode = mode
            });
        }
        catch {}
    }

    /// <summary>
    /// Forces CV mode and saves it as the last capture mode, so later VerifyCapture clicks also
    /// send "CV".
    /// </summary>
    private async void VerifyCaptureCV_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if ((App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile == null && !await App.MainModel.IsProjectPublished(false, Settings.Instance.ModeDebugRemote)) return;

            if (Settings.Instance.ModeDebugRemote)
            {
                App.MainModel.AddLogError(Languages.Properties.Resources.DebugRemoteIncorrectMode);
                return;
            }

            if (!await TcpServerSelector.Instance.Start()) return;

            if (internalType == null) internalType = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "InternalType")?.Value;
            var alternateMethod = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "AlternateMethod")?.Value;

            if (string.IsNullOrEmpty(ID) || string.IsNullOrEmpty(internalName))
            {
                App.MainModel.AddLogError($"Error capture block: {ID} : {internalName}");
                return;
            }

            // The mode is saved only after the checks pass, so a rejected click leaves the stored
            // mode and CaptureText unchanged.
            Settings.Instance.LastCaptureMode = Languages.Properties.Resources.CaptureCV;
            Settings.Instance.Save();
            CaptureText.Text = Settings.Instance.LastCaptureMode;

            App.MinimizedMainWindow();

            TcpServerSelector.Instance.SendMessage(new DiagramDesigner.Models.Command
            {
                CurrentRunMode = (int) CurrentRunMode.CR_VERIFYSELECTOR,
                BlockID = ID,
                BlockInternalName = internalName,
                BlockInternalType = internalType,
                CommandString = (App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile.DirectoryName,
                PropertyName = $"{ThisPropertyName}{alternateMethod}",
                Mode = "CV"
            });
        }
        catch {}
    }

    /// <summary>
    /// Forces default mode and saves it, so later VerifyCapture clicks send a null mode; unlike the
    /// other two capture handlers it ignores AlternateMethod.
    /// </summary>
    private async void VerifyCaptureDefault_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if ((App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile == null && !await App.MainModel.IsProjectPublished(false, Settings.Instance.ModeDebugRemote)) return;

            if (Settings.Instance.ModeDebugRemote)
            {
                App.MainModel.AddLogError(Languages.Properties.Resources.DebugRemoteIncorrectMode);
                return;
            }

            if (!await TcpServerSelector.Instance.Start()) return;

            if (internalType == null) internalType = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "InternalType")?.Value;

            if (string.IsNullOrEmpty(ID) || string.IsNullOrEmpty(internalName))
            {
                App.MainModel.AddLogError($"Error capture block: {ID} : {internalName}");
                return;
            }

            Settings.Instance.LastCaptureMode = Languages.Properties.Resources.CaptureDefault;
            Settings.Instance.Save();
            CaptureText.Text = Settings.Instance.LastCaptureMode;

            App.MinimizedMainWindow();

            // PropertyName here is ThisPropertyName alone, and Mode stays null for the default
            // capture.
            var msg = new DiagramDesigner.Models.Command
            {
                CurrentRunMode = (int) CurrentRunMode.CR_VERIFYSELECTOR,
                BlockID = ID,
                BlockInternalName = internalName,
                BlockInternalType = internalType,
                CommandString = (App.MainModel.CurrentTabItem?.Content?.OwnerProject ?? App.MainModel.Project).ProjectFile.DirectoryName,
                PropertyName = $"{ThisPropertyName}",
                Mode = null
            };
            TcpServerSelector.Instance.SendMessage(msg);
        }
        catch {}
    }


    /// <summary>
    /// Asks the debug client to highlight the element described by the table's selector; unlike the
    /// capture handlers it needs no project file and no ID or internal name check.
    /// </summary>
    private async void HighligthSelector_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (Settings.Instance.ModeDebugRemote)
            {
                App.MainModel.AddLogError(Languages.Properties.Resources.DebugRemoteIncorrectMode);
                return;
            }

            // A debug client that is already active is reused; otherwise Start must succeed or the
            // click ends.
            if (!ModeDebugControl.ActiveClient && !await ModeDebugControl.Start()) return;

            // Here the window is minimized before internalType is looked up, the reverse of the
            // order in the capture handlers.
            App.MinimizedMainWindow();

            if(internalType == null) internalType = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "InternalType")?.Value;

            // Selector is built from the current Table at click time, so cell edits already
            // written back by CellConverter are included.
            ModeDebugControl.SendMessage(new DiagramDesigner.Models.Command
            {
                CurrentRunMode = CurrentRunMode.CR_HIGHLIGHTSELECTOR.ToInt(),
                BlockID = ID,
                BlockInternalType = internalType,
                Selector = Table.ToSelector()
            });
        }
        catch {}
    }

    /// <summary>
    /// Same steps as HighligthSelector_Click, except that it sends CR_HIGHLIGHTSELECTORFAST.
    /// </summary>
    private async void HighligthSelectorFast_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (Settings.Instance.ModeDebugRemote)
            {
                App.MainModel.AddLogError(Languages.Properties.Resources.DebugRemoteIncorrectMode);
                return;
            }

            if (!ModeDebugControl.ActiveClient && !await ModeDebugControl.Start()) return;

            App.MinimizedMainWindow();

            if(internalType == null) internalType = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "InternalType")?.Value;

            ModeDebugControl.SendMessage(new DiagramDesigner.Models.Command
            {
                CurrentRunMode = CurrentRunMode.CR_HIGHLIGHTSELECTORFAST.ToInt(),
                BlockID = ID,
                BlockInternalType = internalType,
                Selector = Table.ToSelector()
            });
        }
        catch {}
    }

    /// <summary>
    /// Verifies the table's selector through the debug client with CR_VERIFYSELECTOR, the same run
    /// mode the capture handlers send over TCP, but carrying the selector instead of the block's
    /// internal name and project directory.
    /// </summary>
    private async void VerifySelector_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (Settings.Instance.ModeDebugRemote)
            {
                App.MainModel.AddLogError(Languages.Properties.Resources.DebugRemoteIncorrectMode);
                return;
            }

            if (!ModeDebugControl.ActiveClient && !await ModeDebugControl.Start()) return;

            App.MinimizedMainWindow();

            if (internalType == null) internalType = (selectedBlock?.Content as ToolboxItemSettings)?.Properties.FirstOrDefault(p => p.Name == "InternalType")?.Value;

            ModeDebugControl.SendMessage(new DiagramDesigner.Models.Command
            {
                CurrentRunMode = CurrentRunMode.CR_VERIFYSELECTOR.ToInt(),
                BlockID = ID,
                BlockInternalType = internalType,
                Selector = Table.ToSelector()
            });
        }
        catch {}
    }
}
