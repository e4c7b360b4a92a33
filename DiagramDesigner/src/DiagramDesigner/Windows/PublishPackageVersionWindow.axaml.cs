/*
 * Shows a list of ClassData entries in a modal dialog, lets the user pick one and enter a
 * description, and reports the outcome through the close result. Callers fill the list with
 * SetLocalPackages before showing the window and, on a true result, read SelectedItem and
 * Description.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DiagramDesigner.Windows
{
    public partial class PublishPackageVersionWindow : Window, INotifyPropertyChanged
    {
        private EditMyBlocks.ClassData _selectedItem;

        public EditMyBlocks.ClassData SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        public ObservableCollection<EditMyBlocks.ClassData> LocalPackages { get; set; } = new ObservableCollection<EditMyBlocks.ClassData>();

        public string Description { get; set; } = "";

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public PublishPackageVersionWindow()
        {
            InitializeComponent();
            // In the designer previewer the setup below is skipped, so no DataContext is assigned
            // there.
            if (Avalonia.Controls.Design.IsDesignMode)
                return;

            DataContext = this;

            Loaded += PublishPackageVersionWindow_Loaded;
        }

        private void PublishPackageVersionWindow_Loaded(object? sender, RoutedEventArgs e)
        {
        }

        private void but_ok_Click(object? sender, RoutedEventArgs e)
        {
            // With nothing selected, the click does nothing and the dialog stays open.
            if (SelectedItem == null)
            {
                return;
            }
            Description = text_description.Text;
            // True tells the awaiting caller the choice was confirmed; Cancel passes false.
            Close(true);
        }

        private void but_cancel_Click(object? sender, RoutedEventArgs e)
        {
            Close(false);
        }

        // Method to set the list of local packages
        public void SetLocalPackages(System.Collections.Generic.List<EditMyBlocks.ClassData> packages)
        {
            // The same collection is cleared and refilled rather than replaced, so a view bound to
            // it sees the new items.
            LocalPackages.Clear();
            foreach (var package in packages)
            {
                LocalPackages.Add(package);
            }
        }
    }
}
