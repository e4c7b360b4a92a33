/*
 * Adds to the main window a static array shared by every instance.
 */
using Avalonia.Controls;
using System.Collections.ObjectModel;

namespace Request_Constructor.Views;

public partial class MainWindow : Window
{
    /// <summary>
    /// All three slots start null until a collection is assigned.
    /// </summary>
    public static ObservableCollection<MyData>[] DataItemsParam = new ObservableCollection<MyData>[3];
}
