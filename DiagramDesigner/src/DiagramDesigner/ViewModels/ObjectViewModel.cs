/*
 * Edits a diagram property that holds one object value as text, and offers a pick list of earlier
 * values kept in PredefinedObjects.txt under the designer settings path. The constructor reads the
 * property's value and loads that file, first copying it from the Settings folder of the designer
 * path when it is absent. TrySerialize strips surrounding quotes from Value and moves the saved
 * value to the top of the file, so the list acts as a most-recently-used history. Changes to the
 * property refresh Value, and Dispose detaches both event handlers.
 */
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using DiagramDesigner;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using Languages.Properties;
using MainHelpers;
using MVVM_Framework;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace DiagramDesigner.ViewModels
{
    internal class ObjectViewModel : PropertyViewModel
    {
        DiagramDesigner.Models.DiagramProperty _property;
        Avalonia.Controls.Window _window;

        /// <summary>
        /// Plain auto property without change notification; SetValue and Property_PropertyChanged
        /// raise it explicitly.
        /// </summary>
        public string Value { get; set; }
        public ObservableCollection<string> PredefinedObjects { get; set; } = new ObservableCollection<string>();
        public ObjectViewModel(DiagramDesigner.Models.DiagramProperty property, Avalonia.Controls.Window window)
        {
            UpdateTitle();
            _property = property;
            _window = window;
            property.PropertyChanged += Property_PropertyChanged;
            Variables.PropertyChanged += Variables_PropertyChanged;
            Value = property.GetValue();
            LoadPredefinedObjects();
        }
        public override bool TrySerialize(out string value)
        {
            try
            {
                // Only leading and trailing double quotes are removed, so "\"Robot\"" becomes
                // Robot, and a null Value becomes an empty string.
                var v = (Value ?? "").Trim('"');
                value = v;
                AddPredefinedObjects(value);
                return true;
            }
            catch
            {
                value = null;
                return false;
            }
        }

        private void LoadPredefinedObjects()
        {
            try
            {
                PredefinedObjects.Clear();
                string path = Path.Combine(Paths.PathSettingDesigner, "PredefinedObjects.txt");
                CheckExists(path);
                // Every character of Environment.NewLine is a separator and empty entries are
                // removed, so blank lines never reach the pick list.
                var lines = File.ReadAllText(path, Encoding.UTF8).Split(System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var item in lines)
                {
                    PredefinedObjects.Add(item);
                }
            }
            catch
            {

            }
        }

        private void CheckExists(string filename)
        {
            try
            {
                // The default file is copied only when none exists, so an existing history is not
                // replaced; a failed copy is ignored, and the caller's following read then fails
                // inside its own try.
                if (!File.Exists(filename))
                    File.Copy(Path.Combine(Paths.PathDesigner, "Settings", "PredefinedObjects.txt"), filename, overwrite: true);
            }
            catch
            {

            }
        }

        private void AddPredefinedObjects(string value)
        {
            try
            {
                string path = Path.Combine(Paths.PathSettingDesigner, "PredefinedObjects.txt");
                CheckExists(path);
                var ss = File.ReadAllText(path, Encoding.UTF8);
                var l = ss.Split(System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                // Inserting first and then applying Distinct, which keeps first occurrences, moves
                // an existing entry to the top: a file with A, B, C and value B becomes B, A, C.
                l.Insert(0, value);
                l = l.Distinct().ToList();
                ss = string.Join(System.Environment.NewLine, l);
                File.WriteAllText(path, ss, Encoding.UTF8);
            }
            catch
            {

            }
        }

        private void UpdateTitle()
        {
            // The title is the same in every run mode.
            Title = "Object (" + Resources.DefaultValue + ")";
        }
        private void Variables_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Variables.CurrentRunMode))
            {
                UpdateTitle();
            }
        }

        private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var p = sender as DiagramDesigner.Models.DiagramProperty;
            if (p == null) return;
            if (e.PropertyName == nameof(p.Value))
            {
                Value = p.GetValue();
                OnPropertyChanged(nameof(Value));
            }
        }
        public override void Dispose()
        {
            _property.PropertyChanged -= Property_PropertyChanged;
            Variables.PropertyChanged -= Variables_PropertyChanged;
        }

        /// <summary>
        /// Sets Value and raises the change notification that the auto property does not raise
        /// itself.
        /// </summary>
        internal void SetValue(string value)
        {
            Value = value;
            OnPropertyChanged(nameof(Value));
        }
    }
}
