/*
 * Observable list of AnchorPlaceWork items that notifies bound views of changes.
 */
using System.Collections.ObjectModel;

namespace PatternGenerator
{
    public class AnchorPlaceWorkCollection : ObservableCollection<AnchorPlaceWork>
    {

    }
}
