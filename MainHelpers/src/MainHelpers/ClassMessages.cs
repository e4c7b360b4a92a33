namespace MainHelpers
{
    /// <summary>
    /// Named by `using static MainHelpers.ClassMessages;` in OCRModules; nothing of it is used.
    /// </summary>
    public static class ClassMessages
    {
    }
}
