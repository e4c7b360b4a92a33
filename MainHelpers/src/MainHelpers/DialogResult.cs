namespace MainHelpers
{
    /// <summary>
    /// How a dialog was closed.
    /// </summary>
    public enum DialogResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
    }
}
