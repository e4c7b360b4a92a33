namespace MainHelpers
{
    /// <summary>
    /// What the rectangle-selection dialog (ToolDialogs' ControlSelectRect) is opened for.
    /// </summary>
    public enum SelectRectFunction
    {
        Select,
        SelectRegionImage,
    }
}
