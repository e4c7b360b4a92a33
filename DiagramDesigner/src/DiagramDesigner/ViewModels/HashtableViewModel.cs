/*
 * Shows a diagram property holding a Hashtable as an editable ObservableCollection of
 * MutableKeyValuePair rows, and turns those rows back into a Hashtable for binary serialization or
 * JSON export. SetHashtable rebuilds the collection when the view model is created, on each change
 * of the property's Value and after a JSON file is read; the Hashtable property does not notify by
 * itself, so callers that replace it raise OnPropertyChanged afterwards. The global run mode sets
 * IsReadOnly and the title, and Dispose detaches both event handlers. MutableKeyValuePair is the
 * row type used here and by the dictionary view model.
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
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace DiagramDesigner.ViewModels
{
    class HashtableViewModel : PropertyViewModel
    {
        #region Properties & Attributes
        /// <summary>
        /// Kept only so Dispose can detach the handler; the handler itself uses its sender.
        /// </summary>
        DiagramProperty _property;
        /// <summary>
        /// Window activated again after the file pickers close and used to show save errors.
        /// </summary>
        Window _window;
        bool _isReadOnly;

        #endregion

        #region Ctor
        public HashtableViewModel(DiagramProperty property, Window window)
        {
            IsReadOnly = Variables.IsCurrentModeInRunningModes;
            UpdateTitle();
            _property = property;
            _window = window;
            property.PropertyChanged += Property_PropertyChanged;
            Variables.PropertyChanged += Variables_PropertyChanged;
            // The collection is filled last, after both handlers are attached.
            var hash = property.DeserializeTo<Hashtable>();
            SetHashtable(hash);
        }
        #endregion

        #region Properties
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => SetProperty(ref _isReadOnly, value);
        }
        /// <summary>
        /// Shares its name with System.Collections.Hashtable: as a member access, Hashtable means
        /// this collection, while new Hashtable() and DeserializeTo&lt;Hashtable&gt; name the type.
        /// </summary>
        public ObservableCollection<MutableKeyValuePair> Hashtable { get; set; }
        #endregion

        #region Methods
        public override bool TrySerialize(out string value)
        {
            value = null;
            try
            {
                var hashtable = new Hashtable();
                // Null keys are skipped because Hashtable.Add throws on them; duplicate keys, such
                // as two fresh rows both keyed "", still throw, and the method returns false with
                // value null.
                foreach (var kv in Hashtable.Where(kv => kv.Key != null))
                    hashtable.Add(kv.Key, kv.Value);
                value = Serializer.Binary.Serialize(hashtable);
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
                Title = $"Hashtable ({Resources.CurrentValue})";
            else
                Title = $"Hashtable ({Resources.DefaultValue})";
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
                    var hash = property.DeserializeTo<Hashtable>();
                    SetHashtable(hash);
                    OnPropertyChanged(nameof(Hashtable));
                }
            }
        }
        void SetHashtable(Hashtable hashtable)
        {
            // A null table gives an empty collection, so the property is never left null.
            if (hashtable == null)
            {
                Hashtable = new ObservableCollection<MutableKeyValuePair>();
                return;
            }
            Hashtable = new ObservableCollection<MutableKeyValuePair>();
            // Hashtable enumeration order is not defined, so rows can appear in a different order
            // than they were entered.
            foreach (DictionaryEntry keyValue in hashtable)
            {
                var x = new MutableKeyValuePair(keyValue.Key, keyValue.Value);
                this.Hashtable.Add(x);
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
                OnPropertyChanged(nameof(Hashtable));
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
                if (json == null) return;
                File.WriteAllText(fileName, json, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // Failures of the picker or of writing the file are shown to the user; a failure
                // inside ToJson is caught there and shows nothing.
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
                // The text "null" gives null here, which SetHashtable turns into an empty
                // collection; invalid JSON throws and keeps the current rows.
                var d = JsonConvert.DeserializeObject<Hashtable>(jsonvalue);
                SetHashtable(d);
            }
            catch { }
        }
        private string ToJson()
        {
            try
            {
                var j = new Hashtable();
                foreach (var pair in Hashtable)
                {
                    // Null or duplicate keys throw here, and ToJson then returns null so that
                    // SaveToFile writes nothing.
                    j.Add(pair.Key, pair.Value);
                }
                return JsonConvert.SerializeObject(j);
            }
            catch { return null; }
        }
        //hashtable below
        internal void AddRow()
        {
            try
            {
                // New rows start with an empty-string key and value, so a second added row repeats
                // the key "" until one is edited.
                Hashtable.Add(new MutableKeyValuePair("", ""));
                OnPropertyChanged(nameof(Hashtable));
            }
            catch { }
        }
        internal void DeleteRow(MutableKeyValuePair pair)
        {
            try
            {
                // Removing a pair that is not in the collection changes nothing.
                Hashtable.Remove(pair);
                OnPropertyChanged(nameof(Hashtable));
            }
            catch { }
        }
        #endregion
    }
    /// <summary>
    /// Key and Value are plain objects set through SetProperty, so a row edited in place can report
    /// its change.
    /// </summary>
    public class MutableKeyValuePair : ViewModelBase
    {
        object _key;
        object _value;
        /// <summary>
        /// Leaves Key and Value null; both view models skip such a row in TrySerialize, while their
        /// JSON export fails on it.
        /// </summary>
        public MutableKeyValuePair() { }
        public MutableKeyValuePair(object key, object value)
        {
            Key = key;
            Value = value;
        }

        public object Key
        {
            get => _key;
            set => SetProperty(ref _key, value);
        }

        public object Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
        public IEnumerable<MutableKeyValuePair> Table { get; set; }

        public override string ToString()
        {
            // For example Key "a" and Value 1 give "Key:a Value:1"; a null key or value prints as
            // nothing.
            return $"Key:{Key} Value:{Value}";
        }
    }
}
