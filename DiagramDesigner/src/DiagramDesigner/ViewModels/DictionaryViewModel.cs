/*
 * Shows a diagram property holding a Dictionary<object, object> as an editable collection of
 * MutableKeyValuePair rows, and turns those rows back into a dictionary for binary serialization
 * or JSON export. SetDictionary rebuilds the collection when the view model is created, when the
 * property's Value changes and when a JSON file is read. The Dictionary property does not notify
 * by itself, so code that replaces the collection raises OnPropertyChanged for it afterwards. The
 * run mode in Variables sets IsReadOnly and the title, and Dispose detaches both event handlers.
 */
using Avalonia.Controls;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using Helpers;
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
    class DictionaryViewModel : PropertyViewModel
    {
        #region Properties & Attributes
        /// <summary>
        /// Kept only so Dispose can detach the handler; the handler itself uses its sender.
        /// </summary>
        DiagramProperty _property;
        /// <summary>
        /// Window activated again after the file pickers close.
        /// </summary>
        Window _window;
        bool _isReadOnly;

        #endregion

        #region Ctor
        public DictionaryViewModel(DiagramProperty property, Window window)
        {
            // The collection is filled last, by SetDictionary, after both handlers are attached.
            IsReadOnly = Variables.IsCurrentModeInRunningModes;
            UpdateTitle();
            _property = property;
            _window = window;
            property.PropertyChanged += Property_PropertyChanged;
            Variables.PropertyChanged += Variables_PropertyChanged;

            var dictionary = property.DeserializeTo<Dictionary<object, object>>();
            SetDictionary(dictionary);
        }
        #endregion

        #region Properties
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }
        /// <summary>
        /// Replacing this does not notify, so each replacement outside the constructor is followed
        /// by OnPropertyChanged(nameof(Dictionary)).
        /// </summary>
        public ObservableCollection<MutableKeyValuePair> Dictionary { get; set; }

        #endregion

        #region Methods
        public override bool TrySerialize(out string value)
        {
            value = null;
            try
            {
                var dict = new Dictionary<object, object>();
                // Rows with a null key are skipped; two rows with equal keys, such as two rows
                // from AddRow both keyed "", make Add throw, and the method returns false with
                // value null.
                foreach (var kv in Dictionary.Where(kv => kv.Key != null))
                    dict.Add(kv.Key, kv.Value);
                value = Serializer.Binary.Serialize(dict);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        void UpdateTitle()
        {
            if (IsReadOnly)
                Title = $"Dictionary ({Resources.CurrentValue})";
            else
                Title = $"Dictionary ({Resources.DefaultValue})";
        }

        private void Variables_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only CurrentRunMode is handled; the rows are left as they are.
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
                if (property != null && e.PropertyName == nameof(property.Value))
                {
                    // Rebuilding discards edits in the current rows.
                    var dictionary = property.DeserializeTo<Dictionary<object, object>>();
                    SetDictionary(dictionary);
                    OnPropertyChanged(nameof(Dictionary));
                }
            }
        }
        void SetDictionary(Dictionary<object, object> dictionary)
        {
            // A null dictionary gives an empty collection, so Dictionary is never null after this
            // runs.
            if (dictionary == null)
            {
                Dictionary = new ObservableCollection<MutableKeyValuePair>();
                return;
            }
            Dictionary = new ObservableCollection<MutableKeyValuePair>();
            foreach (var keyValue in dictionary)
            {
                // Each entry becomes its own mutable row, so later edits change the rows, not the
                // source dictionary.
                var x = new MutableKeyValuePair(keyValue.Key, keyValue.Value);
                this.Dictionary.Add(x);
            }
        }

        public override void Dispose()
        {
            _property.PropertyChanged -= Property_PropertyChanged;
            // Without this, the event on Variables keeps this view model reachable for as long as
            // Variables lives.
            Variables.PropertyChanged -= Variables_PropertyChanged;
        }

        /// <summary>
        /// try to load file as json
        /// </summary>
        internal async void LoadFromFile()
        {
            try
            {
                var storageProvider = App.ThisMainWindow.StorageProvider;
                var targetDiagrams = await storageProvider.OpenFilePickerAsync(
                       new FilePickerOpenOptions()
                       {
                           Title = Resources.Open,
                           AllowMultiple = false,
                           SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                           FileTypeFilter =
                           [
                               new ("Json files (*.json)") {Patterns = ["*.json"], MimeTypes = ["*/*"] },
                               new ("All files (*.*)") {Patterns = ["*.*"], MimeTypes = ["*/*"]}
                           ]
                       }
                   );
                // Cancelling returns here; the finally block still activates _window.
                if (targetDiagrams.Count == 0) return;
                string filename = targetDiagrams[0].GetPath();
                string json = File.ReadAllText(filename, Encoding.UTF8);
                // FromJson swallows its own errors, so invalid JSON leaves the rows unchanged
                // while the notification below is still raised.
                FromJson(json);
                OnPropertyChanged(nameof(Dictionary));
            }
            catch { }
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
                if (targetDiagram == null) return;
                var fileName = targetDiagram.GetPath();
                string json = ToJson();
                // ToJson gives an empty string when a row has a null key or two rows share a key;
                // then no file is written and no message is shown.
                if (string.IsNullOrEmpty(json)) return;
                File.WriteAllText(fileName, json, Encoding.UTF8);
            }
            catch { }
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
                // The text "null" gives null here, which SetDictionary turns into an empty
                // collection.
                var d = JsonConvert.DeserializeObject<Dictionary<object, object>>(jsonvalue);
                SetDictionary(d);
            }
            catch { }
        }
        private string ToJson()
        {
            try
            {
                var j = new Dictionary<object, object>();
                // Unlike TrySerialize, rows with a null key are not skipped: Dictionary.Add throws
                // for them and the catch returns an empty string.
                foreach (var pair in Dictionary)
                {
                    j.Add(pair.Key, pair.Value);
                }
                return JsonConvert.SerializeObject(j);
            }
            catch { return ""; }
        }
        //dictionary below
        internal void AddRow()
        {
            try
            {
                // New rows start with an empty-string key and value, so a second added row repeats
                // the key "" until one is edited.
                Dictionary.Add(new MutableKeyValuePair("", ""));
                OnPropertyChanged(nameof(Dictionary));
            }
            catch { }
        }
        internal void DeleteRow(MutableKeyValuePair pair)
        {
            try
            {
                // Removing a pair that is not in the collection changes nothing.
                Dictionary.Remove(pair);
                OnPropertyChanged(nameof(Dictionary));
            }
            catch { }
        }
        #endregion
    }
}
