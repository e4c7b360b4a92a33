namespace MainHelpers
{
    /// <summary>
    /// What the whole process shares: the licence key the program loaded from its settings, and
    /// the description of this computer that goes with it to the licence server
    /// (ClassRegister.GetComputerInfo fills it).
    /// </summary>
    public static class ClassGlobal
    {
        public static string SerialKey { get; set; } = "";
        public static string ComputerInfo { get; set; } = "";
    }
}
