/*
 * Dialog that asks for one line of text and, optionally, a checkbox choice. The caller sets the
 * public caption, label, default and checkbox-title fields before showing it, and the Loaded
 * handler copies them into the controls. OK stores the text and checkbox state in InputValue and
 * CheckOptionChecked and closes with true; Cancel closes with false.
 */
using System.Collections.Generic;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;

namespace DiagramDesigner
{
    public partial class InputBoxWindow : Window
    {
        public string FormCaption = "";
        public string LabelCaption = "";
        public string DefaultValue = "";
        public string CheckOptionTitle = "";
        public bool CheckOptionChecked = false;
        public string InputValue = "";
        
        public InputBoxWindow()
        {
            InitializeComponent();
            
            // In the designer the Loaded handler is never attached, so the fields are not applied.
            if (Avalonia.Controls.Design.IsDesignMode)
            {
                return;
            }
            // Register events:
            // Window_Loaded - Initialize Controls

            this.Loaded += Window_Loaded_CB;
        }

        /// <summary>
        /// Runs once on load, so field changes made after this point are not shown.
        /// </summary>
        private void Window_Loaded_CB(object? sender, RoutedEventArgs e)
        {
            this.Title = FormCaption;
            label_caption.Text = LabelCaption;
            text_name.Text = DefaultValue;
            text_name.Focusable = true;
            text_name.Focus(NavigationMethod.Directional);
            text_name.SelectAll();

            if (CheckOptionTitle.IsNotEmpty())
            {
                this.check_option.Content = CheckOptionTitle;
                this.check_option.IsVisible = true;
            }
        }

        private void but_ok_Click(object? sender, RoutedEventArgs e)
        {
            InputValue = text_name.Text;
            // A null (indeterminate) checkbox state is stored as false.
            CheckOptionChecked = check_option.IsChecked.GetValueOrDefault();
            // The true passed here is the dialog result the caller receives.
            this.Close(true);
        }

        private void but_cancel_Click(object? sender, RoutedEventArgs e)
        {
            this.Close(false);
        }
    }
}
