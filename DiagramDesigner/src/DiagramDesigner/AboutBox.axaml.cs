/*
 * About dialog that, once loaded outside the designer, shows the product name with the full
 * version and opens the site link's content through the system shell when it is clicked.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Media.Imaging;
using DiagramDesigner;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Avalonia.Threading;
using System.Net.NetworkInformation;
using System.Diagnostics;

namespace DiagramDesigner
{
    public partial class AboutBox : Window
    {
        public AboutBox()
        {
            InitializeComponent();

            // In design mode the Loaded handler is never attached, so App.GetFullVersion is not
            // called there.
            if (Avalonia.Controls.Design.IsDesignMode) return;

            this.Loaded += AboutBox_Loaded;
        }
        void AboutBox_Loaded(object sender, Avalonia.Interactivity.RoutedEventArgs e)
        {
            labelProductName.Text = $"Orbis Assistant v{App.GetFullVersion()}";
        }
        private void link_site_Click(object sender, Avalonia.Interactivity.RoutedEventArgs args)
        {
            try
            {
                // UseShellExecute hands the link text to the OS default handler, and any launch
                // error is ignored.
                Process.Start(new ProcessStartInfo($"{link_site.Content}") { UseShellExecute = true });
            }
            catch
            {
            }
        }
    }
}
