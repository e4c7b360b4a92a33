namespace ProcessAgent.ClassTools
{
    /// <summary>
    /// Block that picks an item of a combo box found by CV: the combo box is opened and its list
    /// handled as a list of items, the way ClassSelectListItemCV does it.
    /// </summary>
    public class ClassComboBoxControlCV : ClassSelectListItemCV
    {
    }
}
