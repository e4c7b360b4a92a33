namespace MainHelpers
{
    /// <summary>
    /// What the rectangle-selection dialog (014's ControlSelectRect) is opened for.
    /// </summary>
    public enum SelectRectFunction
    {
        Select,
        SelectRegionImage,
    }
}
