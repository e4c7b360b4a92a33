/*
 * Dialog for entering a file name and a web link, plus two update flags; in edit mode the saved
 * values are shown with name and link read-only. Public properties are set before the window loads
 * and hold the entered values after it closes, with true from OK or false from Cancel. A test
 * button downloads the link into a temp file to check it.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using System.IO;

namespace DiagramDesigner
{
    public partial class AddWebLinkWindow : Window
    {
		public string FileName { get; set; } = "";
		public string UrlLink { get; set; } = "";
		public bool UrlLinkUpdateOpenProject { get; set; }
		public bool UrlLinkUpdatePublish { get; set; }

		public bool IsEdit { get; set; }

        public AddWebLinkWindow()
        {
            InitializeComponent();
            if (Design.IsDesignMode)
            {
                return;
            }
            this.DataContext=this;
            // The properties are read on Loaded, not in the constructor, so values assigned after
            // construction take effect.
            this.Loaded += Window_Loaded;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
			if (IsEdit)
            {
				text_name.Text = FileName;
				text_name.IsEnabled = false;
                text_weblink.Text = UrlLink;
                text_weblink.IsEnabled = false;

				check_WebLinkUpdateOpenProject.IsChecked= UrlLinkUpdateOpenProject;
				check_WebLinkUpdatePublish.IsChecked= UrlLinkUpdatePublish;

				this.Title = Languages.Properties.Resources.AddWebLinkWindowTitleEdit;
            }
            else
			{
				this.Title = Languages.Properties.Resources.AddWebLinkWindowTitle;
            }
        }
        private async void but_test_Click(object sender, RoutedEventArgs e)
        {
			// Copies the fields into the properties first, so the link tested is the one currently
			// typed.
			SaveSetting();
			try
			{
				// The download target is named by the entered file name inside the temp data
				// folder.
				string tempfile =  Path.Combine(MainHelpers.Paths.PathTempData, FileName);
				using (PSHelpers.ClassWebClient _http = PSHelpers.ClassWebClient.Create())
				{
					_http.MyDownloadFile(UrlLink, tempfile);
					// On failure the status code and error text are shown and logged, and the
					// success message is skipped.
					if (_http.IsError)
					{
						await MessageBox.MessageError(this, $"{_http.StatusCode} : {_http.ErrorString}");
						App.cLog.Error($"{_http.StatusCode} : {_http.ErrorString}");
						return;
					}
					await MessageBox.MessageInformation(this, Languages.Properties.Resources.VerifySuccess);
				}
			}
			catch
			{
			}
		}
		private void but_ok_Click(object sender, RoutedEventArgs e)
        {
			SaveSetting();
			// The window stays open while the name or link is empty; the check boxes are not
			// required.
			if (FileName.IsEmpty() || UrlLink.IsEmpty())
            {
				return;
            }
			this.Close(true);
		}
		private void SaveSetting()
        {
            FileName = text_name.Text;
            UrlLink = text_weblink.Text;
            // An unset check box state counts as false.
            UrlLinkUpdateOpenProject = check_WebLinkUpdateOpenProject.IsChecked.GetValueOrDefault();
            UrlLinkUpdatePublish = check_WebLinkUpdatePublish.IsChecked.GetValueOrDefault();

        }

        private void but_cancel_Click(object sender, RoutedEventArgs e)
        {
			this.Close(false);
		}
    }
}
