/*
 * Observable list of AnchorWork items that notifies bound views of changes.
 */
using System.Collections.ObjectModel;

namespace PatternGenerator
{
    public class AnchorWorkCollection : ObservableCollection<AnchorWork>
    {

    }
}
