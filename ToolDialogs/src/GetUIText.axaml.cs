/*
 * Shows a window where the user picks a UI text type from a combo box, previews its text through
 * the supplied IClassGetUIText, and finishes with OK or Cancel. ShowDialog shows the window
 * without modality and pumps events until OnClosed sets IsClosed, so the caller blocks as with a
 * modal dialog. Finish and Test both copy the combo selection into UITextType first.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using System;

namespace ToolDialogs
{
    public partial class WindowGetUIText : Window
    {
        public bool IsClosed;
        /// <summary>
        /// Keeps its default value if the window is closed without either button.
        /// </summary>
        DialogResult DialogResult;
        public IClassGetUIText Base;

        public string UITextType;

        public WindowGetUIText()
        {
            InitializeComponent();

            // In the designer the constructor returns before DataContext is bound.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            DataContext = this;
        }

        public DialogResult ShowDialog(IClassGetUIText _base)
        {
            Base = _base;

            this.Title = "Get UI Text";

            Show();

            // The loop ends only after OnClosed runs, and DoEvents keeps the window responsive
            // meanwhile.
            while (!IsClosed)
            {
                DialogsExtensions.DoEvents();
            }

            return DialogResult;
        }

        protected override void OnClosed(EventArgs e)
        {
            IsClosed = true;

            base.OnClosed(e);
        }

        private void but_cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            Close();
        }

        private void but_finish_Click(object sender, RoutedEventArgs e)
        {
            SaveData();

            DialogResult = DialogResult.OK;

            Close();
        }

        private void but_test_Click(object sender, RoutedEventArgs e)
        {
            SaveData();

            if (Base != null)
            {
                // Refreshes the preview for the selected type while the window stays open.
                textBox.Text = Base.GetText(UITextType, "");
            }

            Activate();
        }

        private void SaveData()
        {
            UITextType = comboBox_type.SelectedItemAsString();
        }
    }
}
