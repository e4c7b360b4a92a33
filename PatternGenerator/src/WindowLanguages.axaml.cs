/*
 * Shows a dialog of checkable OCR language names, pre-checking those that cLanguages.GetItems
 * picks from the incoming Value. On OK, the checked names are written back into Value as a
 * comma-separated string. Value must be set before the window loads.
 */
using MainHelpers;
using Avalonia.Controls;
using Avalonia.Interactivity;
using System;
using System.Collections.ObjectModel;
using System.Text;
using static OCRModules.ClassOCRLanguages;
using OCRModules;
using PatternGenerator.Properties;

namespace PatternGenerator
{
    public partial class WindowLanguages : Window
    {
        /// <summary>
        /// Bound to the view through DataContext = this, and refilled from cLanguages.Items each
        /// time LoadLanguages runs.
        /// </summary>
        public ObservableCollection <LanguageItem> Items {get;set;} = new ObservableCollection<LanguageItem> ();
        /// <summary>
        /// Set to OK only by the OK button, so Cancel or closing the frame leaves its default.
        /// </summary>
        public DialogResult ThisResult;
        public string Value = "";
        ClassOCRLanguages cLanguages = new ClassOCRLanguages();

        public WindowLanguages() {
            this.InitializeComponent();
            // In the designer, the data context and Loaded handler are skipped, so no list is
            // built.
            if (Avalonia.Controls.Design.IsDesignMode) return;
            this.DataContext = this;
            this.Loaded += WindowLanguages_Loaded;
        }
        private void WindowLanguages_Loaded(object sender, RoutedEventArgs e) {
            LoadLanguages (Value);
        }
        private void LoadLanguages (string value) {
            // Any exception is swallowed, leaving Items filled only as far as it got.
            try {
                var sel = cLanguages.GetItems(value);
                Items.Clear();
                foreach (var item in cLanguages.Items) {
                    var lang = new LanguageItem { ItemName = item.ToString() };
                    Items.Add(lang);
                    // Only languages in sel, built from the incoming value, start checked.
                    if (sel.Contains(item)) {
                        lang.IsChecked = true;
                    }
                }
            } catch {}
        }
        private void but_cancel_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            Close();
        }

        private void but_ok_Click(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            Value = SaveLanguages();
            ThisResult = DialogResult.OK;
            Close();
        }
        private string SaveLanguages () {
            try {
                StringBuilder sb = new StringBuilder();
                // Checked names are joined in list order: with A, B, C and A and C checked, the
                // result is "A,C"; with none checked, it is "".
                for (int i=0; i < Items.Count; i++) {
                    if (Items[i].IsChecked) {
                        if (sb.Length > 0) sb.Append(",");
                        sb.Append(Items[i].ItemName);
                    }
                }
                return sb.ToString();
            } catch {
                return "";
            }
        }
        public class LanguageItem {
            public string ItemName {get;set;}
            public bool IsChecked {get;set;}
        }
    }
}
