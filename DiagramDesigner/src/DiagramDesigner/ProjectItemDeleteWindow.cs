/*
 * Shows a delete prompt: the caller sets LabelText, the label gets it once loaded, and each button
 * stores its ButtonResult in ThisDialogResult and closes the window, so the caller reads that
 * field afterwards.
 */
#pragma warning disable CA1416
using Avalonia.Controls;
using MsBox.Avalonia.Enums;


namespace DiagramDesigner
{
    public partial class ProjectItemDeleteWindow : Window
    {
        /// <summary>
        /// Remains None if the window is closed without a button.
        /// </summary>
        public MsBox.Avalonia.Enums.ButtonResult ThisDialogResult = ButtonResult.None;
        public string LabelText = "";
        public ProjectItemDeleteWindow()
        {
            InitializeComponent();
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            DataContext = this;

            Loaded += Window_Loaded;
        }

        private void Window_Loaded(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            // Read on load, not in the constructor, so text assigned after construction appears.
            label_text.Text = LabelText;
        }

        private void but1_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            ThisDialogResult = ButtonResult.Ok;
            Close(true);
        }

        private void but2_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            ThisDialogResult = ButtonResult.Abort;
            Close(true);
        }

        private void but3_Click(object? sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            ThisDialogResult = ButtonResult.Cancel;
            Close(true);
        }

    }
}
