/*
 * Edits one text property of a diagram element. The constructor sets the read-only state and title
 * from the current run mode, subscribes to the property and to the static Variables events, and
 * loads Text by deserializing the property. Those two handlers keep Text and the lock in step
 * while the editor is open, and Dispose must run afterwards to remove both subscriptions.
 * TrySerialize turns Text into the quoted, serialized form the property stores, while LoadFromFile
 * and SaveToFile move the raw text to and from a UTF-8 file through Avalonia's pickers.
 */
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using DiagramDesigner.Infrastructure;
using DiagramDesigner.Models;
using static DiagramDesigner.Models.Globals;
using Languages.Properties;
using MVVM_Framework;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;

namespace DiagramDesigner.ViewModels
{
    /// <summary>
    /// Edits a property holding a single text value.
    /// </summary>
    internal class TextViewModel : PropertyViewModel
    {
        /// <summary>
        /// Kept only so Dispose can unsubscribe from the same property instance it subscribed to.
        /// </summary>
        DiagramDesigner.Models.DiagramProperty _property;
        /// <summary>
        /// Receives focus again after each picker closes and shows save errors.
        /// </summary>
        Avalonia.Controls.Window _window;

        private bool _isReadOnly = false;
        public bool IsReadOnly
        {
            get => _isReadOnly;
            // Goes through SetProperty so bindings see the change, whereas Text has to be
            // announced by hand.
            set => SetProperty(ref _isReadOnly, value);
        }
        /// <summary>
        /// Plain auto-property: every later assignment is followed by an explicit OnPropertyChanged
        /// for Text.
        /// </summary>
        public string Text { get; set; }

        public TextViewModel(DiagramDesigner.Models.DiagramProperty property, Avalonia.Controls.Window window)
        {
            bool isrun = Variables.IsCurrentModeInRunningModes;
            // Must be set before UpdateTitle, which picks the title from IsReadOnly.
            IsReadOnly = isrun;
            UpdateTitle();
            _property = property;
            _window = window;
            property.PropertyChanged += Property_PropertyChanged;
            Variables.PropertyChanged += Variables_PropertyChanged;
            // If the stored value deserializes to null, Text stays null and TrySerialize reports
            // failure until text is entered.
            Text = property.DeserializeTo<string>();
        }
        public override bool TrySerialize(out string value)
        {
            try
            {
                var s = Text;
                // A value shorter than two characters, or not starting with a quote, is wrapped in
                // quotes with inner quotes doubled. Example: ab"c becomes "ab""c". A null Text
                // throws here, so the method returns false.
                if (s.Length < 2 || s[0] != '"')
                {
                    s = $"\"{s.Replace("\"", "\"\"")}\"";
                }
                // Text that already starts with a quote and has at least two characters is kept as
                // it is, without escaping.
                value = Serializer.Binary.Serialize(s);
                return true;
            }
            catch
            {
                // A null value together with false tells the caller that no stored value was
                // produced.
                value = null;
                return false;
            }
        }

        private void UpdateTitle()
        {
            if (IsReadOnly)
                Title = "Text (" + Resources.CurrentValue + ")";
            else
                Title = "Text (" + Resources.DefaultValue + ")";
        }
        private void Variables_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other Variables changes are ignored; only a switch of run mode re-evaluates the lock
            // and the title.
            if (e.PropertyName == nameof(Variables.CurrentRunMode))
            {
                bool isrun = Variables.IsCurrentModeInRunningModes;
                IsReadOnly = isrun;
                UpdateTitle();
            }
        }

        /// <summary>
        /// Reloads the text whenever the property value changes, overwriting any unsaved edits.
        /// </summary>
        private void Property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var p = sender as DiagramDesigner.Models.DiagramProperty;
            // Notifications from senders that are not a DiagramProperty are ignored.
            if (p == null) return;
            if (e.PropertyName == nameof(p.Value))
            {
                Text = p.DeserializeTo<string>();
                OnPropertyChanged(nameof(Text));
            }
        }
        /// <summary>
        /// Without this call the static Variables event keeps a reference to the editor after it
        /// closes.
        /// </summary>
        public override void Dispose()
        {
            _property.PropertyChanged -= Property_PropertyChanged;
            Variables.PropertyChanged -= Variables_PropertyChanged;
        }

        /// <summary>
        /// The whole file is read as UTF-8 into Text; on failure or cancel Text is unchanged.
        /// </summary>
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
                        new FilePickerFileType("Text files (*.txt)"){ Patterns = ["*.txt"], MimeTypes = ["*/*"] },
                        new FilePickerFileType("All files (*.*)"){ Patterns = ["*.*"], MimeTypes = ["*/*"] },
                    ]
                };
                var file = await storageProvider.OpenFilePickerAsync(filePickerOpenOptions);
                // A cancelled picker returns an empty list; the return still runs the finally
                // block, so focus comes back.
                if (file.Count == 0) return;
                // The file content is taken verbatim, quotes included; TrySerialize applies its
                // quoting rule only when the property is saved.
                string ss = File.ReadAllText(file[0].GetPath(), Encoding.UTF8);
                Text = ss;
                // Raised by hand because Text does not notify on its own.
                OnPropertyChanged(nameof(Text));
            }
            catch
            {
                
            }
            finally
            {
                try
                {
                    // Returns focus to the editor window once the picker has closed.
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
                    DefaultExtension = ".txt",
                    SuggestedStartLocation = Settings.Instance.PreviousDirectory.ToStorage(),
                    FileTypeChoices = [
                        new FilePickerFileType("Text files (*.txt)"){ Patterns = ["*.txt"], MimeTypes = ["*/*"] },
                        new FilePickerFileType("All files (*.*)"){ Patterns = ["*.*"], MimeTypes = ["*/*"] },
                        ]
                };
                var file = await storageProvider.SaveFilePickerAsync(filePickerSaveOptions);
                // Null means the picker was cancelled; the finally block still reactivates the
                // window.
                if (file == null) return;
                // Writes Text unquoted, exactly as it appears in the editor.
                File.WriteAllText(file.GetPath(), Text, Encoding.UTF8);
            }
            catch (Exception ex)
            {
                // Unlike LoadFromFile, which ignores failures silently, a failed write is reported
                // to the user in the editor window.
                await _window.MessageError(ex.Message);
            }
            finally
            {
                try
                {
                    // Queued on the UI thread and not awaited, so the method returns without
                    // waiting for activation.
                    _ = Dispatcher.UIThread.InvokeAsync(() => { _window.Activate(); });
                }
                catch
                {

                }
            }
        }
    }
}
