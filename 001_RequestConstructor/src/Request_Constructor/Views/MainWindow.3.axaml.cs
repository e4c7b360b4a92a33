using Avalonia.Controls;
using System.Collections.ObjectModel;

namespace Request_Constructor.Views;

public partial class MainWindow : Window
{
    /// <summary>
    /// Static and shared by every window; three slots, each null until assigned, presumably one per
    /// table.
    /// </summary>
    public static ObservableCollection<MyData>[] DataItemsParam = new ObservableCollection<MyData>[3];

    public class MyData
    {
        public int Ix_dbGrid { get; set; }
        public int Id_Row { get; set; }
        /// <summary>
        /// Starts unticked, so a new row is off until the user enables it.
        /// </summary>
        public bool IsEnabledCB { get; set; } = false;
        public string TxtParamKey { get; set; }
        public string TxtParamValue { get; set; }
    }
}
