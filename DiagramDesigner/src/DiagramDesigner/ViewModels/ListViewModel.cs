/*
 * Edits a diagram property whose value is a list of strings, shown to the view as an observable
 * collection of wrappers so each row can be edited in place. The constructor reads the property's
 * current value into List and subscribes to the property and to Variables.
 * Property_PropertyChanged rebuilds List when the property's Value changes, and
 * Variables_PropertyChanged switches read-only mode and the title when the run mode changes. Rows
 * can be added, deleted, loaded from .txt or JSON files and saved to them. TrySerialize turns the
 * non-empty rows back into the stored value, and Dispose detaches both subscriptions.
 */
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using DiagramDesigner;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using Languages.Properties;
using MVVM_Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace DiagramDesigner.ViewModels
{
    internal class ListViewModel : PropertyViewModel
    {
        DiagramDesigner.Models.DiagramProperty _property;
        /// <summary>
        /// Dialog window that gets focus back after a file picker closes and that shows save
        /// errors.
        /// </summary>
        Avalonia.Controls.Window _window;
        private bool _isReadOnly = false;
        /// <summary>
        /// True while the current mode is one of the running modes, in which case UpdateTitle
        /// labels the list as the current value rather than the default value.
        /// </summary>
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }
        public ObservableCollection<Wrapper<string>> List { get; set; }

        public ListViewModel(DiagramDesigner.Models.DiagramProperty property, Avalonia.Controls.Window window)
        {
            bool isrun = Variables.IsCurrentModeInRunningModes;
            // Read-only state is set before UpdateTitle because the title is chosen from it.
            IsReadOnly = isrun;
            UpdateTitle();
            _property = property;
            _window = window;
            property.PropertyChanged += Property_PropertyChanged;
            Variables.PropertyChanged += Variables_PropertyChanged;
            var l = property.DeserializeToList();
            SetList(l);
        }
        /// <summary>
        /// Replaces List with a new collection instead of refilling the old one, so callers after
        /// construction raise OnPropertyChanged(nameof(List)) for bindings to pick up the new
        /// instance; a null list yields an empty collection.
        /// </summary>
        private void SetList(List<string> list)
        {
            if (list == null)
            {
                List = new ObservableCollection<Wrapper<string>>();
                return;
            }
            List = new ObservableCollection<Wrapper<string>>(list.Select(s => new Wrapper<string>(s)).ToList());
        }
        /// <summary>
        /// Array overload used for the lines of a .txt file, with the same null handling.
        /// </summary>
        private void SetList(string[] list)
        {
            if(list==null)
            {
                List = new ObservableCollection<Wrapper<string>>();
                return;
            }
            List = new ObservableCollection<Wrapper<string>>(list.Select(s => new Wrapper<string>(s)).ToList());
        }
        public override bool TrySerialize(out string value)
        {
            try
            {
                // Null and empty rows are dropped but whitespace-only rows are kept: rows "a", "",
                // null, "  ", "b" are serialized as "a", "  ", "b".
                var l = List.Select(w => w.Value).Where(s => (s ?? "") != "").ToList();
                value = Serializer.Binary.Serialize(l);
                return true;
            }
            catch
            {
                // Any serialization failure reports false with a null value instead of throwing.
                value = null;
                return false;
            }
        }

        private void UpdateTitle()
        {
            if (IsReadOnly)
                Title = "List (" + Resources.CurrentValue + ")";
            else
                Title = "List (" + Resources.DefaultValue + ")";
        }
        private void Variables_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Variables.CurrentRunMode))
            {
                bool isrun = Variables.IsCurrentModeInRunningModes;
                IsReadOnly = isrun;
                UpdateTitle();
            }
        }

        private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var p = sender as DiagramDesigner.Models.DiagramProperty;
            if (p == null) return;
            // Only a change of Value reloads the list, and the reload replaces any unsaved edits
            // in List.
            if (e.PropertyName == nameof(p.Value))
            {
                var l = p.DeserializeTo<List<string>>();
                SetList(l);
                OnPropertyChanged(nameof(List));
            }
        }
        /// <summary>
        /// The subscriptions hold references to this instance, so both are detached here.
        /// </summary>
        public override void Dispose()
        {
            _property.PropertyChanged -= Property_PropertyChanged;
            Variables.PropertyChanged -= Variables_PropertyChanged;
        }
        internal async void LoadFromFile()
        {
            try
            {
                var storageProvider = App.ThisMainWindow.StorageProvider;
                var filePickerOpenOptions = new FilePickerOpenOptions()
                {
                    Title = Resources.Open,
                    AllowMultiple = false,
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                    FileTypeFilter = [
                        new FilePickerFileType("Json files (*.json)"){ Patterns = ["*.json"], MimeTypes = ["*/*"] },
                        new FilePickerFileType("Text files (*.txt)"){ Patterns = ["*.txt"], MimeTypes = ["*/*"] },
                        new FilePickerFileType("All files (*.*)"){ Patterns = ["*.*"], MimeTypes = ["*/*"] },
                        ]
                }
                ;
                var file = await storageProvider.OpenFilePickerAsync(filePickerOpenOptions);
                // An empty selection means the picker was cancelled.
                if (file.Count == 0) return;
                string filename = file[0].GetPath();
                // The extension is compared in lower case, so Data.TXT is read as text; every
                // other extension, including unknown ones, is parsed as JSON.
                if (Path.GetExtension(filename).ToLower() == ".txt")
                {
                    // Each line becomes one row, blank lines included: a file with lines "a", "",
                    // "b" gives three rows, and the blank one is dropped only by TrySerialize.
                    var lines = File.ReadAllLines(filename, Encoding.UTF8);
                    SetList(lines);
                }
                else
                {
                    string ss = File.ReadAllText(filename, Encoding.UTF8);
                    // If the text is not a JSON string array, FromJson leaves List as it was.
                    FromJson(ss);
                }
                OnPropertyChanged(nameof(List));
            }
            catch
            {

            }
            finally
            {
                try
                {
                    // Returns focus to the editor window on the UI thread after the picker closes,
                    // whether or not loading succeeded.
                    _ = Dispatcher.UIThread.InvokeAsync(() => { _window.Activate(); });
                }
                catch
                {

                }
            }
        }
        internal async void SaveToFile()
        {
            try
            {
                var storageProvider = App.ThisMainWindow.StorageProvider;
                var filePickerSaveOptions = new FilePickerSaveOptions
                {
                    Title = Resources.Save,
                    DefaultExtension = ".json",
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                    FileTypeChoices = [
                        new FilePickerFileType("Json files (*.json)"){ Patterns = ["*.json"], MimeTypes = ["*/*"] },
                        new FilePickerFileType("Text files (*.txt)"){ Patterns = ["*.txt"], MimeTypes = ["*/*"] },
                        new FilePickerFileType("All files (*.*)"){ Patterns = ["*.*"], MimeTypes = ["*/*"] },
                        ]
                };
                var file = await storageProvider.SaveFilePickerAsync(filePickerSaveOptions);
                // A null result means the save picker was cancelled.
                if (file == null) return;
                string filename = file.GetPath();
                if (Path.GetExtension(filename).ToLower() == ".txt")
                {
                    // Every row is written, empty ones included, one per line.
                    File.WriteAllLines(filename, ToArray(), Encoding.UTF8);
                }
                else
                {
                    string ss = ToJson();
                    File.WriteAllText(filename, ss, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                // Unlike loading, save failures are reported to the user in the editor window.
                await _window.MessageError(ex.Message);
            }
            finally
            {
                try
                {
                    _ = Dispatcher.UIThread.InvokeAsync(() => { _window.Activate(); });
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Copies the row values in order, keeping null and empty ones.
        /// </summary>
        private string[] ToArray()
        {
            List<string> l = new List<string>();
            foreach (var item in List)
            {
                l.Add(item.Value);
            }
            return l.ToArray();
        }

        private void FromJson(string jsonvalue)
        {
            try
            {
                // The JSON literal null gives a null list, which SetList turns into an empty
                // collection; malformed JSON throws, and the exception is swallowed, keeping the
                // old rows.
                var l = JsonConvert.DeserializeObject<List<string>>(jsonvalue);
                SetList(l);
            }
            catch
            {

            }
        }

        private string ToJson()
        {
            try
            {
                List<string> l = new List<string>();
                foreach (var item in List)
                {
                    l.Add(item.Value);
                }
                return JsonConvert.SerializeObject(l);
            }
            catch
            {
                return "";
            }
        }

        internal void AddRow()
        {
            try
            {
                // New rows start empty and are dropped by TrySerialize if left that way.
                List.Add(new Wrapper<string>(""));
                OnPropertyChanged(nameof(List));
            }
            catch
            {

            }
        }

        internal void DeleteRow(Wrapper<string> pair)
        {
            try
            {
                // Removing a wrapper that is not in List leaves the collection unchanged.
                List.Remove(pair);
                OnPropertyChanged(nameof(List));
            }
            catch
            {

            }
        }
    }
}
