/*
 * Observable list of AttributeWork items that notifies bound views of changes.
 */
using System.Collections.ObjectModel;

namespace PatternGenerator
{
    public class AttributeWorkCollection : ObservableCollection<AttributeWork>
    {

    }
}
