/*
 * Lets the user view and edit a diagram property whose value is a DataTable, and keeps that table
 * in step with the property and with the global run mode. The table is read from the property in
 * the constructor and again whenever the property's Value changes, and TrySerialize turns the
 * edited table back into a string. Row, column, file and column-type edits end by assigning a
 * table to DataTable, whose setter raises DataTableChanged for listeners. The handlers attached in
 * the constructor to the property and to Variables stay attached until Dispose is called.
 */
using Avalonia.Controls;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using DiagramDesigner.Windows;
using Helpers;
using Languages.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace DiagramDesigner.ViewModels
{
    class DataTableViewModel : PropertyViewModel
    {
        #region Properties & Attribute
        /// <summary>
        /// After each structural edit this is replaced by a new instance, so a reference to the old
        /// table held elsewhere goes stale.
        /// </summary>
        DataTable _dataTable;
        /// <summary>
        /// Kept only so Dispose can detach the handler; the handler itself reads the property from
        /// its sender.
        /// </summary>
        DiagramProperty _property;
        /// <summary>
        /// Owner of the dialogs opened here, and the window activated again after a file picker
        /// closes.
        /// </summary>
        Window _window;
        /// <summary>
        /// Mirrors Variables.IsCurrentModeInRunningModes; it also decides the title and the string
        /// fallback when loading.
        /// </summary>
        bool _isReadOnly;
        bool _canUserAddRows;
        #endregion

        #region Ctor        
        public DataTableViewModel(DiagramProperty property, Window window)
        {
            // DeserializeTo may give null here, which both the fallback below and the final
            // null-coalescing assignment handle.
            var datatable = property.DeserializeTo<DataTable>();
            IsReadOnly = Variables.IsCurrentModeInRunningModes;
            // Only in a running mode: a value that is not a table but a non-empty string is shown
            // as a one-column, one-row table under the header "Information".
            if (IsReadOnly && datatable == null)
            {
                string json = property.DeserializeTo<string>();

                if (json.IsNotEmpty())
                {
                    datatable = new DataTable();
                    datatable.Columns.Add("Information");
                    datatable.Rows.Add(json);                       
                }
            }
            // The setter raises DataTableChanged here as well, but no handler can be attached yet
            // while the constructor runs.
            DataTable = datatable ?? new DataTable();
            UpdateTitle();
            _property = property;
            _window = window;
            property.PropertyChanged += Property_PropertyChanged;
            Variables.PropertyChanged += Variables_PropertyChanged;
        }
        #endregion

        #region Properties
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }

        public DataTable DataTable
        {
            get => _dataTable;
            set
            {
                // DataTableChanged is raised on every set, even for the same value, because it
                // sits outside SetProperty.
                SetProperty(ref _dataTable, value);
                DataTableChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public bool CanUserAddRows { get => _canUserAddRows; set => SetProperty(ref _canUserAddRows, value); }
        public event EventHandler DataTableChanged;
        #endregion

        #region Methods
        public void AddRow()
        {
            // NewRow gives a row with this table's schema; UpdateDataGrid then makes the copy
            // containing it the new DataTable.
            DataTable.Rows.Add(DataTable.NewRow());
            UpdateDataGrid();
        }
        public void DeleteRow(DataRowView obj)
        {
            // DataRowCollection.Remove throws if the row belongs to another table, and nothing in
            // this method catches that.
            DataTable.Rows.Remove(obj.Row);
            UpdateDataGrid();
        }

        public async void AddColumn()
        {
            try
            {
                var window = new InputBoxWindow();
                window.FormCaption = Resources.DiagramDesigner;
                window.LabelCaption = Resources.EnterNewColumnName;
                window.DefaultValue = "";
                // The dialog is awaited, so the name is read only after it closes; a false result
                // leaves the table unchanged.
                if (await window.ShowDialog<bool>(_window) == false)
                    return;
                var result = window.InputValue;
                // Names are compared ignoring case: with a column "Price", an input of "price"
                // adds nothing and shows no message.
                if (!DataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Any(header => header.Equals(result, StringComparison.OrdinalIgnoreCase)))
                {
                    DataTable.Columns.Add(new DataColumn(result, typeof(string)));
                    UpdateDataGrid();
                }
                    
            }
            catch { }
        }
        public void DeleteColumn(int columnIndex)
        {
            
            try
            {
                // An index outside the column range throws here, and the empty catch leaves the
                // table unchanged.
                var columnToDelete = DataTable.Columns[columnIndex];
                DataTable.Columns.Remove(columnToDelete);
                UpdateDataGrid();
            }
            catch { }
        }

        public void OnChangeColumnTypes()
        {
            try
            {
                var window = new Windows.ChangeColumnTypesWindow();
                window.ThisDT = _dataTable;
                window.WindowClosed += Window_WindowClosed;
                // ShowDialog is not awaited, so the next line runs while the window is still open;
                // Window_WindowClosed assigns ThisDT again once the window reports true.
                window.ShowDialog(_window);
                DataTable = window.ThisDT;
            }
            catch { }
        }

        private void Window_WindowClosed(object sender, bool e)
        {
            try
            {
                // Assigning null first makes the next assignment a change from null even when
                // ThisDT is the same object, so DataTableChanged fires twice.
                if (e)
                {
                    DataTable = null;
                    DataTable = ((Windows.ChangeColumnTypesWindow)sender).ThisDT;
                }
            }
            catch { }
        }

        /// <summary>
        /// DataTable.Copy builds a new table with the same schema and rows, so the setter receives
        /// a different object and raises its notifications.
        /// </summary>
        private void UpdateDataGrid() {  DataTable = DataTable.Copy(); }

        /// <summary>
        /// Always returns true; the string is whatever Serializer.Binary produces for the current
        /// table.
        /// </summary>
        public override bool TrySerialize(out string value)
        {
            value = Serializer.Binary.Serialize(DataTable);
            return true;
        }

        void UpdateTitle()
        {
            if (IsReadOnly)
                Title = $"DataTable ({Resources.CurrentValue})";
            else
                Title = $"DataTable ({Resources.DefaultValue})";
        }

        private void Variables_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CurrentRunMode is handled; the table is not reloaded, so the "Information"
            // fallback applies from the next change of the property's Value.
            if (e.PropertyName == nameof(Variables.CurrentRunMode))
            {
                IsReadOnly = Variables.IsCurrentModeInRunningModes;
                UpdateTitle();
            }
        }

        void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            {
                var property = sender as DiagramProperty;
                if (property != null && 
                    e.PropertyName == nameof(property.Value))
                {
                    // Same fallback as in the constructor; the two must be changed together.
                    var dt = property.DeserializeTo<DataTable>();
                    if (IsReadOnly && dt == null)
                    {
                        string json = property.DeserializeTo<string>();
                        if (json.IsNotEmpty())
                        {
                            dt = new DataTable();
                            dt.Columns.Add("Information");
                            dt.Rows.Add(json);
                        }
                    }
                    // Replacing the table here discards rows edited but not yet serialized.
                    DataTable = dt ?? new DataTable();
                }
            }
        }

        public override void Dispose()
        {
            // Without this, the event on Variables keeps this view model reachable for as long as
            // Variables lives.
            _property.PropertyChanged -= Property_PropertyChanged;
            Variables.PropertyChanged -= Variables_PropertyChanged;
        }

        /// <summary>
        /// try to load file as csv, xlsx, json
        /// </summary>
        internal async void LoadFromFile()
        {
            try
            {
                // The picker runs on the main window's storage provider; the finally block
                // activates _window again, also after a cancel or a failed load.
                var storageProvider = App.ThisMainWindow.StorageProvider;
                var targetDiagrams = await storageProvider.OpenFilePickerAsync(
                       new FilePickerOpenOptions()
                       {
                           Title = Resources.Open,
                           AllowMultiple = false,
                           SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                           FileTypeFilter =
                           [
                               new ("All supported files (*.json, *.csv, *.xlsx)") {Patterns = ["*.json", "*.csv", "*.xlsx"], MimeTypes = ["*/*"] },
                               new ("All files (*.*)") {Patterns = ["*.*"], MimeTypes = ["*/*"]}
                           ]
                       }
                   );
                if (targetDiagrams.Count == 0) return;
                var fileName = targetDiagrams[0].GetPath();
                // The lowercased extension picks the loader, so "Data.CSV" is read as CSV; any
                // other extension loads nothing, yet UpdateDataGrid still swaps in a copy.
                var fileExt = Path.GetExtension(fileName).ToLower();

                if (fileExt == ".json")
                {
                    string json = File.ReadAllText(fileName, Encoding.UTF8);
                    FromJson(json);
                }
                else if (fileExt == ".csv")
                {
                    FromCSV(fileName);
                }
                else if (fileExt == ".xlsx")
                {
                    FromXLSX(fileName);
                }
                UpdateDataGrid();
            }
            catch { }
            finally
            {
                try
                {
                    // InvokeAsync is not awaited; the activation is only queued on the UI thread.
                    Dispatcher.UIThread.InvokeAsync(() =>
                     {
                         _window.Activate();
                     });
                }
                catch { }
            }
        }
        private void FromCSV(string filename)
        {
            try
            {
                // As in the other loaders, null is assigned first so the new table is always a
                // change from null; an exception keeps the previous table.
                var dt = ClassExcelFile.LoadCSVFile(filename);
                DataTable = null;
                DataTable = dt;
            }
            catch { }
        }
        private void FromXLSX(string filename)
        {
            try
            {
                var dt = ClassExcelFile.LoadXLSXFile(filename, true);
                DataTable = null;
                DataTable = dt;
            }
            catch { }
        }

        /// <summary>
        /// try save data as json
        /// </summary>
        internal async void SaveToFile()
        {
            try
            {
                var storageProvider = App.ThisMainWindow.StorageProvider;
                var targetDiagram = await storageProvider.SaveFilePickerAsync(
                     new FilePickerSaveOptions()
                     {
                         Title = Resources.Save,
                         DefaultExtension = ".json",
                         SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                         FileTypeChoices =
                         [
                             new ("Json files (*.json)") { Patterns = ["*.json"], MimeTypes = ["*/*"] },
                             new ("All files (*.*)") {Patterns = ["*.*"], MimeTypes = ["*/*"]}
                         ]
                     }
                 );
                // A cancelled save dialog gives null and ends here before anything is written.
                if (targetDiagram == null) return;
                var fileName = targetDiagram.GetPath();
                // ToJson gives an empty string if serialization throws, and that string is still
                // written.
                string json = ToJson();
                File.WriteAllText(fileName, json, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // Unlike loading, a failure while saving is shown to the user with the exception's
                // message.
                await _window.MessageError(ex.Message);
            }
            finally
            {
                try
                {
                    Dispatcher.UIThread.InvokeAsync(() =>
                    {
                        _window.Activate();
                    });
                }
                catch { }
            }
        }
        private void FromJson(string jsonvalue)
        {
            try
            {
                // Newtonsoft.Json reads an array of row objects; the text "null" gives an empty
                // table, while invalid JSON throws and keeps the old one.
                var dt = JsonConvert.DeserializeObject<DataTable>(jsonvalue);
                DataTable = null;
                DataTable = dt ?? new DataTable();
            }
            catch { }
        }
        private string ToJson()
        {
            try
            {
                return JsonConvert.SerializeObject(DataTable);
            }
            catch { return ""; }
        }
        #endregion
    }
}
