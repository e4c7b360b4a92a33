namespace MainHelpers
{
    /// <summary>
    /// Named by `using static MainHelpers.ClassMessages;` in 010; nothing of it is used.
    /// </summary>
    public static class ClassMessages
    {
    }
}
