/*
 * Offline activation dialog that shows a caller-supplied request code and, on Activate, stores the
 * entered response before closing so the caller can read it afterward.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Input;

namespace BelvaDor
{
    public partial class WindowOfflineActivate : Window
    {
        public string RequestCode = "";
        public string ResponseCode = "";
    
        public WindowOfflineActivate()
        {
            InitializeComponent();
            
            Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title = BelvaDor.Properties.Resources.CaptionOfflineActivation + " - BelvaDor v." + Program.GetVersion();
            textRequestCode.Text = RequestCode;
        }

        private void but_Activate_Click(object sender, RoutedEventArgs args)
        {
            // If the window is closed any other way, ResponseCode keeps its empty default.
            ResponseCode = textResponseCode.Text;
            Close();
        }
    }
}
