using System.Collections.ObjectModel;

namespace PatternGenerator
{
    /// <summary>
    /// Observable list of TableWork items that notifies bound views of changes.
    /// </summary>
    public class TableWorkCollection : ObservableCollection<TableWork>
    {

    }
}
