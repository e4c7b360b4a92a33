/*
 * Edits a project's properties in a dialog: robot name, version, description, a
 * run-without-confirm flag, input and output parameter lists, settings, and saved debug values for
 * the input parameters. When the window loads it copies everything from the PropertiesObject in
 * Properties into its own bindable properties and observable collections, so grid edits touch only
 * these copies. OK writes the copies back to Properties and saves the debug values through
 * WriteDebugParams using ProjectFullName, while Cancel closes without writing anything. The window
 * is its own DataContext, and CorrectDebugParams keeps the debug list lined up with the current
 * input parameters by name.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Presenters;
using Avalonia.Data;
using Avalonia.Data.Converters;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using DiagramDesigner.Services;
using DiagramDesigner.ViewModels;
using MsBox.Avalonia.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace DiagramDesigner
{
    public partial class ProjectPropertiesWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised by SetProperty and OnPropertyChanged so bindings on this window, its own
        /// DataContext, pick up changes to the scalar properties.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Uses the default equality comparer, so assigning the current value returns false and
        /// raises no event; for example, setting RobotName to the string it already holds notifies
        /// nothing.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T item, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(item, value)) return false;
            item = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #region Model

        string _description = string.Empty;
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        string _robotName = string.Empty;
        public string RobotName { get => _robotName; set => SetProperty(ref _robotName, value); }

        string _robotVersion = string.Empty;
        public string RobotVersion { get => _robotVersion; set => SetProperty(ref _robotVersion, value); }

        /// <summary>
        /// -1 means no row; the move handlers write the new position here after a swap so the moved
        /// row can stay selected.
        /// </summary>
        int _selectedInParamIndex = -1;
        public int SelectedInParamIndex { get => _selectedInParamIndex; set => SetProperty(ref _selectedInParamIndex, value); }

        int _selectedOutParamIndex = -1;
        public int SelectedOutParamIndex { get => _selectedOutParamIndex; set => SetProperty(ref _selectedOutParamIndex, value); }

        int _selectedSettingIndex = -1;
        public int SelectedSettingIndex { get => _selectedSettingIndex; set => SetProperty(ref _selectedSettingIndex, value); }

        bool _AllowedRunWithoutConfirm = false;
        public bool AllowedRunWithoutConfirm { get => _AllowedRunWithoutConfirm; set => SetProperty(ref _AllowedRunWithoutConfirm, value); }

        #endregion

        /// <summary>
        /// Working copies filled by LoadData; Properties is changed only when SaveData rebuilds its
        /// lists from these on OK.
        /// </summary>
        public ObservableCollection<ParamItem> InParams { get; set; } = new ObservableCollection<ParamItem>();
        public ObservableCollection<ParamItem> OutParams { get; set; } = new ObservableCollection<ParamItem>();
        public ObservableCollection<SettingItem> Settings { get; set; } = new ObservableCollection<SettingItem>();
        public ObservableCollection<DebugItem> DebugParams { get; set; } = new ObservableCollection<DebugItem>();

        public ObservableCollection<VariableItem> ListGlobalVariables { get; set; } = new ObservableCollection<VariableItem>();
        /// <summary>
        /// Filled on each Loaded with the two type names "Text" and "Credentials".
        /// </summary>
        public ObservableCollection<string> ListType { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Model being edited; the caller sets it before showing the window, and Window_Loaded
        /// substitutes an empty PropertiesObject if it is still null.
        /// </summary>
        internal ViewModels.PropertiesObject Properties;
        /// <summary>
        /// Passed to ReadDebugParams and WriteDebugParams to locate the stored debug values for
        /// this project.
        /// </summary>
        internal string ProjectFullName;

        /// <summary>
        /// Tab to select once loading starts; any negative value keeps the tab the markup selects.
        /// </summary>
        internal int IndexTab = -1;

        public ProjectPropertiesWindow()
        {
            InitializeComponent();
            // In the designer the window stops here, so the DataContext and Loaded handler are
            // never set and App.MainModel is never reached.
            if (Design.IsDesignMode) return;
            DataContext = this;
            Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Lets LoadData and SaveData dereference Properties without null checks when no model
            // was supplied.
            if (Properties == null) Properties = new ViewModels.PropertiesObject();

            try
            {
                ListType.Add("Text");
                ListType.Add("Credentials");

                // LoadData is async void, so it returns at its first await and the tab selection
                // below runs before the lists are filled; LoadData catches its own exceptions.
                LoadData();

                if (IndexTab >= 0) maintab.SelectedIndex = IndexTab;
            }
            catch { }
        }

        /// <summary>
        /// Set after the base close logic runs, so callers holding the window can tell it is
        /// already gone.
        /// </summary>
        public bool IsClosed { get; private set; }
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            IsClosed = true;
        }

        /// <summary>
        /// SaveData catches its own exceptions, so the window still closes with result true even if
        /// a step of saving threw.
        /// </summary>
        private void but_ok_Click(object sender, RoutedEventArgs e)
        {
            SaveData();
            Close(true);
        }

        private void but_cancel_Click(object sender, RoutedEventArgs e)
        {
            Close(false);
        }


        /// <summary>
        /// Loads global variables first, then copies every value from Properties into new item
        /// objects, so edits made in the window never reach the model until SaveData.
        /// </summary>
        private async void LoadData()
        {
            try
            {
                ListGlobalVariables.Clear();
                // Only entries with IsGlobal set are kept for the window's global-variable list.
                var varlist = await App.MainModel.GetAllVariables( true );
                foreach (var item in varlist)
                {
                    if (item.IsGlobal) ListGlobalVariables.Add(item);
                }

                RobotName = Properties.RobotName;
                RobotVersion = Properties.RobotVersion;
                Description = Properties.Description;
                AllowedRunWithoutConfirm = Properties.AllowedRunWithoutConfirm;

                // Each collection is cleared before being refilled, so running the load again does
                // not duplicate rows.
                InParams.Clear();
                OutParams.Clear();
                Settings.Clear();
                DebugParams.Clear();
                foreach (var item in Properties.InParams)
                {
                    InParams.Add(new ParamItem()
                    {
                        Name = item.Name,
                        Type = item.Type,
                        Description = item.Description,
                    });
                }

                foreach (var item in Properties.OutParams)
                {
                    OutParams.Add(new ParamItem()
                    {
                        Name = item.Name,
                        Type = item.Type,
                        Description = item.Description,
                    });
                }

                foreach (var item in Properties.Settings)
                {
                    Settings.Add(new SettingItem()
                    {
                        Name = item.Name,
                        Type = item.Type,
                        Description = item.Description,
                    });
                }

                // A null result leaves DebugParams empty, even when input parameters exist.
                var debugParams = Properties.ReadDebugParams(ProjectFullName);
                if (debugParams != null)
                {
                    // DebugParams was cleared above, so no old values can be carried over; the
                    // call adds each input parameter missing from the stored list with an empty
                    // value and drops stored entries with no matching input parameter. For
                    // example, stored x=5, y=7 with inputs y and z gives y=7, z="".
                    CorrectDebugParams(ref debugParams, DebugParams);
                    foreach (var item in debugParams)
                    {
                        DebugParams.Add(new DebugItem()
                        {
                            Name = item.Name,
                            Type = item.Type,
                            Value = item.Value,
                        });
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Replaces the model's parameter and setting lists with the edited rows in their current
        /// order, then stores debug values separately for the project.
        /// </summary>
        private void SaveData()
        {
            try
            {
                Properties.RobotName = RobotName;
                Properties.RobotVersion = RobotVersion;
                Properties.Description = Description;
                Properties.AllowedRunWithoutConfirm = AllowedRunWithoutConfirm;

                // Rebuilding from scratch means rows removed in the window disappear from the
                // model too.
                Properties.InParams.Clear();
                Properties.OutParams.Clear();
                Properties.Settings.Clear();
                foreach (var item in InParams)
                {
                    Properties.InParams.Add(new ParamObject()
                    {
                        Name = item.Name,
                        Type = item.Type,
                        Description = item.Description,
                    });
                }

                foreach (var item in OutParams)
                {
                    Properties.OutParams.Add(new ParamObject()
                    {
                        Name = item.Name,
                        Type = item.Type,
                        Description = item.Description,
                    });
                }

                foreach (var item in Settings)
                {
                    Properties.Settings.Add(new SettingObject()
                    {
                        Name = item.Name,
                        Type = item.Type,
                        Description = item.Description,
                    });
                }

                // Only debug rows whose Value passes IsNotEmpty are written, so values blanked by
                // the Clear button are left out of what is saved.
                var debugParams = new List<DebugObject>();
                foreach (var item in DebugParams)
                {
                    if (item.Value.IsNotEmpty())
                    {
                        debugParams.Add(new DebugObject()
                        {
                            Name = item.Name,
                            Type = item.Type,
                            Value = item.Value,
                        });
                    }
                }

                Properties.WriteDebugParams(debugParams, ProjectFullName);
            }
            catch { }
        }

        /// <summary>
        /// Appends a ParamItem with its default field values at the end of the list.
        /// </summary>
        private void butAddInParam_Click(object sender, RoutedEventArgs e)
        {
            ParamItem item = new ParamItem();
            InParams.Add(item);
        }

        private void butDeleteInParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the first selected row is removed when several are selected.
                if (dataInParam.SelectedItems.Count == 0) return;

                if (dataInParam.SelectedItems[0] is ParamItem selectedParam)
                {
                    InParams.Remove(selectedParam);
                }
            }
            catch { }
        }

        private void butAddOutParam_Click(object sender, RoutedEventArgs e)
        {
            ParamItem item = new ParamItem();
            OutParams.Add(item);
        }

        private void butDeleteOutParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataOutParam.SelectedItems.Count == 0) return;

                if (dataOutParam.SelectedItems[0] is ParamItem selectedParam)
                {
                    OutParams.Remove(selectedParam);
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes a JSON template of run arguments: one entry per input parameter with Direction
        /// "In", then one per output parameter with Direction "Out", each with an empty Value.
        /// </summary>
        private async void but_createfileargs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var options = new Avalonia.Platform.Storage.FilePickerSaveOptions
                {
                    DefaultExtension = ".json",
                    SuggestedFileName = "arguments",
                    FileTypeChoices = new List<Avalonia.Platform.Storage.FilePickerFileType>
                {
                        new Avalonia.Platform.Storage.FilePickerFileType("File json")
                        {
                            Patterns = new[] { "*.json" },
                            MimeTypes = new[] { "*/*" }
                        }
                    }.ToArray(),
                    SuggestedStartLocation = Infrastructure.Settings.Instance.PreviousDirectory.ToStorage()
                };

                var file = await App.ThisMainWindow.StorageProvider.SaveFilePickerAsync(options);
                // A null file means the user cancelled the picker, so nothing is written.
                if (file == null) return;

                string fullName = file.GetPath();
                List<RobotArgument> parameterdata = new List<RobotArgument>();
                foreach (var item in InParams)
                {
                    parameterdata.Add(new RobotArgument()
                    {
                        Name = item.Name,
                        Direction = "In",
                        Value = ""

                    });
                }
                foreach (var item in OutParams)
                {
                    parameterdata.Add(new RobotArgument()
                    {
                        Name = item.Name,
                        Direction = "Out",
                        Value = ""
                    });
                }
                // Serialized as a JSON array; WriteAllText replaces any existing file at the
                // chosen path, encoded as UTF-8.
                var data = JsonConvert.SerializeObject(parameterdata.ToArray());
                System.IO.File.WriteAllText(fullName, data, System.Text.Encoding.UTF8);

                // The help text is shown only after the file was written successfully.
                await MessageBox.MessageInformation(this, Languages.Properties.Resources.FileArgsHelp);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers here, failures are reported to the user instead of
                // being swallowed.
                await MessageBox.MessageError(this, ex.Message);
            }
        }


        /// <summary>
        /// index becomes the target slot above the selected row; with the row at 2 it becomes 1,
        /// rows 1 and 2 are swapped and the selection moves to 1, while a row at 0 gives -1 and
        /// nothing happens.
        /// </summary>
        private void butMoveUpInParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataInParam.SelectedItems.Count == 0) return;

                if (dataInParam.SelectedItems[0] is not ParamItem selectedItem) return;
                int index = InParams.IndexOf(selectedItem);
                index--;
                if (index < 0) return;

                InParams.SwapItem<ParamItem>(index, index + 1);
                SelectedInParamIndex = index;
            }
            catch { }

        }

        /// <summary>
        /// index becomes the target slot below the selected row; in a four-row list a row at 2
        /// gives 3, rows 2 and 3 are swapped and the selection moves to 3, while the last row gives
        /// 4 and nothing happens.
        /// </summary>
        private void butMoveDownInParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataInParam.SelectedItems.Count == 0) return;

                if (dataInParam.SelectedItems[0] is not ParamItem selectedItem) return;
                int index = InParams.IndexOf(selectedItem);
                index++;
                if (index >= InParams.Count) return;

                InParams.SwapItem<ParamItem>(index - 1, index);
                SelectedInParamIndex = index;
            }
            catch { }
        }

        /// <summary>
        /// Same move-up logic as for input parameters, applied to the output list and its selected
        /// index.
        /// </summary>
        private void butMoveUpOutParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataOutParam.SelectedItems.Count == 0) return;

                if (dataOutParam.SelectedItems[0] is not ParamItem selectedItem) return;
                int index = OutParams.IndexOf(selectedItem);
                index--;
                if (index < 0) return;

                OutParams.SwapItem<ParamItem>(index, index + 1);
                SelectedOutParamIndex = index;
            }
            catch { }
        }

        /// <summary>
        /// Same move-down logic as for input parameters, applied to the output list and its
        /// selected index.
        /// </summary>
        private void butMoveDownOutParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (dataOutParam.SelectedItems.Count == 0) return;

                if (dataOutParam.SelectedItems[0] is not ParamItem selectedItem) return;
                int index = OutParams.IndexOf(selectedItem);
                index++;
                if (index >= OutParams.Count) return;

                OutParams.SwapItem<ParamItem>(index - 1, index);
                SelectedOutParamIndex = index;
            }
            catch { }
        }

        /// <summary>
        /// New settings start with Type "Text", one of the two entries placed in ListType on load.
        /// </summary>
        private void butAddSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SettingItem newSetting = new SettingItem()
                {
                    Type = "Text"
                };
                Settings.Add(newSetting);
            }
            catch { }
        }

        /// <summary>
        /// Only the first selected setting is removed when several are selected.
        /// </summary>
        private void butDeleteSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (settingsDataGrid.SelectedItems.Count == 0) return;

                if (settingsDataGrid.SelectedItems[0] is SettingItem selectedSetting)
                {
                    Settings.Remove(selectedSetting);
                }
            }
            catch { }
        }

        /// <summary>
        /// Same move-up steps as the parameter lists, applied to Settings.
        /// </summary>
        private void butMoveUpSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (settingsDataGrid.SelectedItems.Count == 0) return;

                if (settingsDataGrid.SelectedItems[0] is not SettingItem selectedItem) return;
                int index = Settings.IndexOf(selectedItem);
                index--;
                if (index < 0) return;

                Settings.SwapItem<SettingItem>(index, index + 1);
                SelectedSettingIndex = index;
            }
            catch { }
        }

        /// <summary>
        /// Same move-down steps as the parameter lists, applied to Settings.
        /// </summary>
        private void butMoveDownSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (settingsDataGrid.SelectedItems.Count == 0) return;

                if (settingsDataGrid.SelectedItems[0] is not SettingItem selectedItem) return;
                int index = Settings.IndexOf(selectedItem);
                index++;
                if (index >= Settings.Count) return;

                Settings.SwapItem<SettingItem>(index - 1, index);
                SelectedSettingIndex = index;
            }
            catch { }
        }

        /// <summary>
        /// Blanks every debug value; SaveData later skips these empty values.
        /// </summary>
        private void butClearDebugParams_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (var item in DebugParams)
                {
                    item.Value = "";
                    // The item is notified explicitly after the assignment so bound cells show the
                    // cleared value.
                    item.OnPropertyChanged(nameof(item.Value));
                }
            }
            catch { }
        }

        /// <summary>
        /// Starting from an empty list makes CorrectDebugParams rebuild the rows from InParams,
        /// carrying over values from the current rows by name; for example, inputs a and b with
        /// current rows a=1, c=2 give a=1, b="", and c is dropped.
        /// </summary>
        private void butRefreshDebugParams_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var debugParams = new List<DebugObject>();
                CorrectDebugParams(ref debugParams, DebugParams);

                // Cleared only after the rebuild, because CorrectDebugParams reads the current
                // rows from this same collection.
                DebugParams.Clear();
                foreach (var item in debugParams)
                {
                    DebugParams.Add(new DebugItem()
                    {
                        Name = item.Name,
                        Type = item.Type,
                        Value = item.Value,
                    });
                }
            }
            catch { }
        }

        /// <summary>
        /// Adds a setting only when the dialog returns a name that passes IsNotEmpty; the new
        /// setting takes the name and type from the dialog and has no description.
        /// </summary>
        private async void butAddFromLocalSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var wnd = new WindowAddFromLocalSetting();
                await wnd.ShowDialog(this);
                if (wnd.LocalSettingName.IsNotEmpty())
                {
                    SettingItem newSetting = new SettingItem()
                    {
                        Name = wnd.LocalSettingName,
                        Type = wnd.LocalSettingType,
                    };
                    Settings.Add(newSetting);
                }
            }
            catch { }
        }

        /// <summary>
        /// After the user confirms with Yes, passes the selected setting's name and type to a new
        /// ClassSettingsProject through SaveSetting; the window's Settings list itself is not
        /// changed.
        /// </summary>
        private async void butResetValueSetting_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (settingsDataGrid.SelectedItems.Count == 0) return;

                if (settingsDataGrid.SelectedItems[0] is not SettingItem selectedSetting) return;

                string question = string.Format(Languages.Properties.Resources.ResetValueSettingQuestion, selectedSetting.Name);
                if (await MessageBox.MessageQuestion(this, question, null) != ButtonResult.Yes) return;

                try
                {
                    // The finally block turns the wait cursor off even if SaveSetting throws; the
                    // outer catch then swallows the exception.
                    this.UseWaitCursor(true);
                    var projectSetting = new ClassSettingsProject.SettingItem()
                    {
                        Name = selectedSetting.Name,
                        Type = selectedSetting.Type,
                    };
                    var settingsProject = new ClassSettingsProject();
                    settingsProject.SaveSetting(projectSetting);
                }
                finally
                {
                    this.UseWaitCursor(false);
                }
            }
            catch { }
        }

        #region Private - CorrectDebugParams

        /// <summary>
        /// Two passes over debugParams, keyed by name with exact string comparison. The first
        /// appends an entry for every input parameter not already present, taking its value from
        /// the first same-named row in curlist, or "" if there is none. The second removes every
        /// entry whose name matches no input parameter. Existing entries keep their order and new
        /// ones follow in InParams order.
        /// </summary>
        private void CorrectDebugParams(ref List<DebugObject> debugParams, ObservableCollection<DebugItem> curlist)
        {
            try
            {
                //check exist new param
                foreach (var par in InParams)
                {
                    // The first matching name ends the search, so duplicate names in debugParams
                    // count as present once.
                    bool found = false;
                    foreach (var item in debugParams)
                    {
                        if (item.Name == par.Name)
                        {
                            found = true; break;
                        }
                    }
                    if (found == false)
                    {
                        //search current debug params
                        DebugItem oldItem = null;
                        foreach (var item in curlist)
                        {
                            if (item.Name == par.Name)
                            {
                                oldItem = item;
                                break;
                            }
                        }
                        //add new item to list
                        debugParams.Add(new DebugObject()
                        {
                            Name = par.Name,
                            Type = par.Type,
                            Value = oldItem?.Value ?? ""
                        });
                    }
                }

                //check exist delete param
                for (int i = 0; i < debugParams.Count; i++)
                {
                    // This loop has no break, so every input parameter is checked, but the result
                    // is the same either way.
                    bool found = false;
                    foreach (var par in InParams)
                    {
                        if (debugParams[i].Name == par.Name)
                        {
                            found = true;
                        }
                    }
                    if (found == false)
                    {
                        // Stepping i back after RemoveAt keeps the element that shifts into slot i
                        // from being skipped.
                        debugParams.RemoveAt(i);
                        i--;
                    }
                }
            }
            catch { }
        }

        #endregion
    }

}
