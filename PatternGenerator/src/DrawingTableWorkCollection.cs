/*
 * Observable list of DrawingTableWork items that notifies bound views of changes.
 */
using System.Collections.ObjectModel;

namespace PatternGenerator
{
    public class DrawingTableWorkCollection : ObservableCollection<DrawingTableWork>
    {

    }
}
