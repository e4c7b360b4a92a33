/*
 * Shows a small message dialog whose title and text come from properties the caller sets before it
 * loads; the OK button closes it.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;

namespace BelvaDor
{
    public partial class WindowMessage : Window
    {
        public string WindowTitle { get; set; } = "BelvaDor";
        
        public string Message { get; set; } = "";

        public WindowMessage()
        {
            InitializeComponent();

            if (Design.IsDesignMode) return;

            // Title and text are applied on Loaded, so values assigned after construction still
            // appear; in design mode no handler is attached.
            Loaded += Window_Loaded;
        }

        private void Window_Loaded(object? sender, RoutedEventArgs e)
        {
            Title = WindowTitle;
            // Set the content of the TextBlock to the dynamic message
            text_message.Text = Message;
        }

        private void but_ok_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
