namespace ProcessAgent
{
    /// <summary>
    /// Values are type tags, not sizes; the trailing comments give the byte width.
    /// </summary>
    public enum ValueTypeEnum
    {
        Byte = 0,       // размер 1
        Int16 = 1,      // размер 2
        Int32 = 2,      // размер 4
        Float = 3,      // размер 4, double
        Char = 4        // размер 2
    }
}
