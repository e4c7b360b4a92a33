/*
 * Observable list of ColumnWork items that notifies bound views of changes.
 */
using System.Collections.ObjectModel;

namespace PatternGenerator
{
    public class ColumnWorkCollection : ObservableCollection<ColumnWork>
    {

    }
}
